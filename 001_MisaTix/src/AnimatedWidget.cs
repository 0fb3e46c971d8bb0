/*
 * Each LateUpdate, also in edit mode, writes the float width and height fields, rounded to whole
 * pixels, into any UIWidget on the object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedWidget : MonoBehaviour
{
    public float width = 1f;
    public float height = 1f;
    private UIWidget mWidget;

    private void OnEnable() {
        mWidget = GetComponent<UIWidget>();
        LateUpdate();
    }

    private void LateUpdate() {
        if (mWidget != null) {
            mWidget.width = Mathf.RoundToInt(width);
            mWidget.height = Mathf.RoundToInt(height);
        }
    }
}
