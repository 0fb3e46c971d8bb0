// Stand-in for NGUI: SpringPanel, springs a scroll view's content (or a panel) toward a target position.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    /// <summary>The spring panel whose onFinished is running.</summary>
    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    /// <summary>Starts (or retargets) the spring on go.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;

        Vector3 offset = after - before;
        // With a UIScrollView the move goes through its MoveRelative; NGUI's SpringPanel always
        // sets the position and clip offset itself, then updates the scroll bars.
        UIScrollView sv = GetComponent<UIScrollView>();
        if (sv != null) sv.MoveRelative(offset);
        else
        {
            t.localPosition = after;
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - offset.x, p.clipOffset.y - offset.y);
        }

        if (!done) return;
        enabled = false;
        if (onFinished != null)
        {
            current = this;
            onFinished();
            current = null;
        }
    }
}
