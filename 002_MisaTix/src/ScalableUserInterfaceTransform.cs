/*
 * Applies UserInterfaceScaler.value to this transform each time it is enabled. When
 * scaleAllContent is off, it gives chosen child roots the inverse scale so shrinking is cancelled
 * for them.
 */
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using MisaTix.Unity.SettingsUI;

[AdvancedInspector]
public class ScalableUserInterfaceTransform : MonoBehaviour
{
    [Inspect(0)]
    public bool scaleAllContent = true;
    [Expandable(false)]
    [Inspect(1, MethodName = "ShowContentRootsArray")]
    public Transform[] unscaledContentRoots;

    /// <summary>
    /// Referenced by the Inspect attribute above, so the roots array is offered only when
    /// scaleAllContent is off.
    /// </summary>
    private bool ShowContentRootsArray()
    {
        return !scaleAllContent;
    }
    
    void Awake()
    {
        if (base.enabled)
        {
            UserInterfaceScaler.Add(transform);
        }
    }

	void OnEnable ()
	{
        transform.localScale = UserInterfaceScaler.value;

        if (scaleAllContent)
            return;
        
        // Only x is tested. For a scaler of (0.8, 0.8, 1) the roots get (1.25, 1.25, 1), restoring
        // their net size; at 1 or above they get one and scale along with the parent.
        Vector3 v = !(UserInterfaceScaler.value.x < 1) ? Vector3.one : new Vector3(1 / UserInterfaceScaler.value.x, 1 / UserInterfaceScaler.value.y, 1 / UserInterfaceScaler.value.z); // inverse
        
        for (int i = 0;  i < unscaledContentRoots.Length; ++i)
        {
            if (unscaledContentRoots[i] == null)
                continue;

            unscaledContentRoots[i].localScale = v;
        }
	}

    void OnDestroy()
    {
        UserInterfaceScaler.Remove(transform);
    }
}
