/*
 * Copies the alpha field onto any UIWidget or UIPanel on the same object every LateUpdate, in edit
 * mode too.
 */
using UnityEngine;
[ExecuteInEditMode]
public class AnimatedAlpha : MonoBehaviour
{
    [Range(0f, 1f)]
    public float alpha = 1f;
    private UIWidget mWidget;
    private UIPanel mPanel;

    private void OnEnable() {
        mWidget = GetComponent<UIWidget>();
        mPanel = GetComponent<UIPanel>();
        // Applies the value at once on enable instead of waiting a frame.
        LateUpdate();
    }

    private void LateUpdate() {
        if (mWidget != null) mWidget.alpha = alpha;
        if (mPanel != null) mPanel.alpha = alpha;
    }
}
