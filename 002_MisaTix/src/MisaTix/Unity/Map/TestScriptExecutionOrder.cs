/*
 * Editor test harness driven by context-menu commands. They create a child object under this one,
 * either from a prefab or empty, and add an EchoScriptExecutionEvents component to it. Other
 * commands switch the child or the component on and off, so the order of Unity's lifecycle
 * callbacks can be watched step by step.
 */
using UnityEngine;

namespace MisaTix.Unity.Map
{
public class TestScriptExecutionOrder : MonoBehaviour
{
    public Transform childPrefab;
    private GameObject _child;
    private EchoScriptExecutionEvents _childComponent = null;

    [ContextMenu("Reset Test")]
    public void ResetTest()
    {
        _childComponent = null;
        if (_child)
        {
            GameObject.Destroy(_child);
        }
    }
    
    [ContextMenu("Instantiate Prefab")]
    public void InstantiateFromPrefab()
    {
        // After parenting, the child's local transform is reset to identity so it sits at this
        // object's origin with unit scale. It also takes this object's layer.
        GameObject myself = this.gameObject;
        _child = Instantiate(childPrefab, Vector3.zero, Quaternion.identity).gameObject;
        _child.name = "prefab child";
        Transform trans = _child.transform;
        trans.parent = myself.transform;
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
        _child.layer = myself.layer;
    }

    [ContextMenu("Instantiate Empty")]
    public void InstantiateEmptyGameObject()
    {
        GameObject myself = this.gameObject;
        _child = new GameObject("empty child");
        Transform trans = _child.transform;
        trans.parent = myself.transform;
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
        _child.layer = myself.layer;
    }

    [ContextMenu("Add Component")]
    public void AddEchoComponent()
    {
        // Creates an empty child first when none exists, so this command can be used on its own.
        if (_child == null)
        {
            InstantiateEmptyGameObject();
        }
        _childComponent = _child.AddComponent<EchoScriptExecutionEvents>();
    }

    [ContextMenu("Enable GameObject")]
    public void EnableGameObject()
    {
        // This and the next three commands expect a child from the earlier steps. The component
        // commands also expect an added component.
        _child.gameObject.SetActive(true);
    }

    [ContextMenu("Enable Component")]
    public void EnableComponent()
    {
        _childComponent.enabled = true;
    }

    [ContextMenu("Disable GameObject")]
    public void DisableGameObject()
    {
        _child.gameObject.SetActive(false);
    }

    [ContextMenu("Disable Component")]
    public void DisableComponent()
    {
        _childComponent.enabled = false;
    }
}


}
