/*
 * Copies the color field onto the required UIWidget each LateUpdate, also in edit mode, and once
 * right away on enable.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
public class AnimatedColor : MonoBehaviour
{
    public Color color = Color.white;
    private UIWidget mWidget;

    private void OnEnable()
    {
        mWidget = GetComponent<UIWidget>();
        LateUpdate();
    }

    private void LateUpdate()
    {
        mWidget.color = color;
    }
}
