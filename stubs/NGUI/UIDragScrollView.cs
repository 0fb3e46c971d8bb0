// Stand-in for NGUI: UIDragScrollView, passes presses and the wheel on its object to the scroll view above it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    UIScrollView target
    {
        get
        {
            if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            return scrollView;
        }
    }

    void OnPress(bool pressed)
    {
        UIScrollView sv = target;
        if (sv != null && enabled && NGUITools.GetActive(gameObject)) sv.Press(pressed);
    }

    void OnScroll(float delta)
    {
        UIScrollView sv = target;
        if (sv != null && enabled && NGUITools.GetActive(gameObject)) sv.Scroll(delta);
    }
}
