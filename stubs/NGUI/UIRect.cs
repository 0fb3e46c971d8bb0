// Stand-in for NGUI: UIRect, the base of widgets and panels (alpha, corners, anchors to other rects).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>One side's anchor: a point at "relative" (0..1) across the target's extent, plus "absolute" pixels.</summary>
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }

        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    int mAnchoredFrame = -1;

    public GameObject cachedGameObject { get { return gameObject; } }

    public Transform cachedTransform { get { return transform; } }

    /// <summary>The nearest UIRect above this one.</summary>
    public UIRect parent
    {
        get
        {
            Transform t = transform.parent;
            return t != null ? NGUITools.FindInParents<UIRect>(t) : null;
        }
    }

    public abstract float alpha { get; set; }

    /// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
    public abstract Vector3[] localCorners { get; }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            Transform t = transform;
            for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
            return c;
        }
    }

    public bool isAnchored
    {
        get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; }
    }

    /// <summary>Moves and resizes this rect so its sides follow their anchor targets.</summary>
    public void UpdateAnchors()
    {
        mAnchoredFrame = Time.frameCount;
        if (isAnchored) OnAnchor();
    }

    protected abstract void OnAnchor();

    /// <summary>Anchors follow their targets once a frame.</summary>
    protected void Update()
    {
        if (mAnchoredFrame != Time.frameCount) UpdateAnchors();
    }

    /// <summary>Left, bottom, right, top of this rect (x, y, z, w) in the space of relativeTo.</summary>
    public Vector4 GetEdges(Transform relativeTo)
    {
        Vector3[] c = worldCorners;
        Vector3 min = relativeTo != null ? relativeTo.InverseTransformPoint(c[0]) : c[0];
        Vector3 max = relativeTo != null ? relativeTo.InverseTransformPoint(c[2]) : c[2];
        return new Vector4(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Max(min.x, max.x), Mathf.Max(min.y, max.y));
    }

    /// <summary>Where an anchor puts one side, in the space of relativeTo; horizontal picks the x extent. NaN when the anchor has no target.</summary>
    protected float AnchorEdge(AnchorPoint anchor, Transform relativeTo, bool horizontal)
    {
        if (!anchor.target) return float.NaN;
        UIRect rect = anchor.target.GetComponent<UIRect>();
        float lo, hi;
        if (rect != null)
        {
            Vector4 e = rect.GetEdges(relativeTo);
            lo = horizontal ? e.x : e.y;
            hi = horizontal ? e.z : e.w;
        }
        else
        {
            Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(anchor.target.position) : anchor.target.position;
            lo = hi = horizontal ? p.x : p.y;
        }
        return Mathf.Lerp(lo, hi, anchor.relative) + anchor.absolute;
    }
}
