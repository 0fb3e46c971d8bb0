// Stand-in for NGUI: UIWidget, a sized, coloured, depth-sorted rectangle (state only, nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    /// <summary>Part of the rectangle that is drawn (x0, y0, x1, y1 in 0..1).</summary>
    public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);

    /// <summary>Frame of the latest change to the widget's look (what NGUI would redraw).</summary>
    internal int lastChangeFrame;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor == value) return;
            mColor = value;
            MarkAsChanged();
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            if (mColor.a == value) return;
            mColor.a = value;
            MarkAsChanged();
        }
    }

    /// <summary>Own alpha times the alpha of the panel it sits in.</summary>
    public float finalAlpha
    {
        get
        {
            UIPanel p = panel;
            return p != null ? mColor.a * p.finalAlpha : mColor.a;
        }
    }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

    public virtual int minWidth { get { return 2; } }

    public virtual int minHeight { get { return 2; } }

    public virtual int width
    {
        get { return mWidth; }
        set
        {
            int w = value < minWidth ? minWidth : value;
            if (w == mWidth) return;
            mWidth = w;
            OnResize();
        }
    }

    public virtual int height
    {
        get { return mHeight; }
        set
        {
            int h = value < minHeight ? minHeight : value;
            if (h == mHeight) return;
            mHeight = h;
            OnResize();
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

    /// <summary>Enabled, active, not transparent, and inside its panel's clip region when the panel clips.</summary>
    public bool isVisible
    {
        get
        {
            if (!enabled || !gameObject.activeInHierarchy || finalAlpha <= 0.001f) return false;
            UIPanel p = panel;
            if (p == null || p.clipping == UIDrawCall.Clipping.None) return true;
            Vector4 mine = GetEdges(p.transform);
            Vector4 clip = p.finalClipRegion;
            float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
            return mine.z >= clip.x - hx && mine.x <= clip.x + hx && mine.w >= clip.y - hy && mine.y <= clip.y + hy;
        }
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth;
            float y0 = -po.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    protected virtual void OnResize()
    {
        MarkAsChanged();
    }

    public virtual void MarkAsChanged()
    {
        lastChangeFrame = Time.frameCount;
    }

    /// <summary>Snaps the position to whole pixels and the scale to whole numbers.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
        Vector3 ls = transform.localScale;
        transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
    }

    /// <summary>Bounds of the rectangle in its own space.</summary>
    public Bounds CalculateBounds()
    {
        return CalculateBounds(null);
    }

    /// <summary>Bounds of the rectangle in the space of relativeParent.</summary>
    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector3[] c = localCorners;
        if (relativeParent != null)
            for (int i = 0; i < 4; ++i) c[i] = relativeParent.InverseTransformPoint(transform.TransformPoint(c[i]));
        var b = new Bounds(c[0], Vector3.zero);
        for (int i = 1; i < 4; ++i) b.Encapsulate(c[i]);
        return b;
    }

    /// <summary>Each anchored side is placed in the parent's space; an unanchored side keeps its place.</summary>
    protected override void OnAnchor()
    {
        Transform parentTrans = transform.parent;
        Vector4 cur = GetEdges(parentTrans);
        float left = AnchorEdge(leftAnchor, parentTrans, true);
        float right = AnchorEdge(rightAnchor, parentTrans, true);
        float bottom = AnchorEdge(bottomAnchor, parentTrans, false);
        float top = AnchorEdge(topAnchor, parentTrans, false);
        if (float.IsNaN(left)) left = cur.x;
        if (float.IsNaN(bottom)) bottom = cur.y;
        if (float.IsNaN(right)) right = cur.z;
        if (float.IsNaN(top)) top = cur.w;

        int w = Mathf.Max(minWidth, Mathf.FloorToInt(right - left + 0.5f));
        int h = Mathf.Max(minHeight, Mathf.FloorToInt(top - bottom + 0.5f));
        Vector2 po = pivotOffset;
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.Round(left + po.x * w);
        pos.y = Mathf.Round(bottom + po.y * h);
        transform.localPosition = pos;
        width = w;
        height = h;
    }
}
