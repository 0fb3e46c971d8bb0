// Stand-in for NGUI's example kit: UIWindow, shows one window panel at a time, hiding the one shown before.
using UnityEngine;

public static class UIWindow
{
    static UIPanel mActive;

    /// <summary>Hides the window shown now and shows this one.</summary>
    public static void Show(UIPanel panel)
    {
        if (panel == null || mActive == panel) return;
        if (mActive != null) NGUITools.SetActive(mActive.gameObject, false);
        mActive = panel;
        NGUITools.SetActive(panel.gameObject, true);
    }
}
