// Stand-in for NGUI: UIPanel, a depth-sorted group of widgets with an optional clip region that scroll views move.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    /// <summary>Enabled panels.</summary>
    public static List<UIPanel> list = new List<UIPanel>();

    /// <summary>Called whenever clipOffset changes (a scroll view moved its content).</summary>
    public OnClippingMoved onClipMove;

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    /// <summary>One more than the highest depth of any enabled panel.</summary>
    public static int nextUnusedDepth
    {
        get
        {
            int highest = int.MinValue;
            for (int i = 0; i < list.Count; ++i) highest = Mathf.Max(highest, list[i].depth);
            return highest == int.MinValue ? 0 : highest + 1;
        }
    }

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>Own alpha times the alpha of the panel above, if any.</summary>
    public float finalAlpha
    {
        get
        {
            Transform t = transform.parent;
            UIPanel above = t != null ? NGUITools.FindInParents<UIPanel>(t) : null;
            return above != null ? mAlpha * above.finalAlpha : mAlpha;
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    /// <summary>Shift of the clip region, kept opposite to how far the content was moved.</summary>
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (Mathf.Abs(mClipOffset.x - value.x) < 0.001f && Mathf.Abs(mClipOffset.y - value.y) < 0.001f) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    /// <summary>Clip centre (x, y) and size (z, w) before the offset.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    /// <summary>Clip centre (x, y) and size (z, w) in the panel's space; the visible screen when the panel does not clip.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (mClipping == UIDrawCall.Clipping.None) return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
        }
    }

    public float width { get { return GetViewSize().x; } }

    public float height { get { return GetViewSize().y; } }

    /// <summary>Size of the clip region, or of the screen in UI pixels when the panel does not clip.</summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        float h = root != null ? root.activeHeight : Screen.height;
        float w = Screen.height > 0 ? h * Screen.width / Screen.height : Screen.width;
        return new Vector2(w, h);
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector4 cr = finalClipRegion;
            float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w;
            float x1 = x0 + cr.z, y1 = y0 + cr.w;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    /// <summary>How far content spanning min..max (panel space) must move to sit inside the clip region less its softness; content bigger than the region is kept flush with its top-left.</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float sx = mClipping == UIDrawCall.Clipping.SoftClip ? mClipSoftness.x : 0f;
        float sy = mClipping == UIDrawCall.Clipping.SoftClip ? mClipSoftness.y : 0f;
        Vector2 areaMin = new Vector2(cr.x - 0.5f * cr.z + sx, cr.y - 0.5f * cr.w + sy);
        Vector2 areaMax = new Vector2(cr.x + 0.5f * cr.z - sx, cr.y + 0.5f * cr.w - sy);
        return new Vector3(ConstrainAxis(min.x, max.x, areaMin.x, areaMax.x, true), ConstrainAxis(min.y, max.y, areaMin.y, areaMax.y, false), 0f);
    }

    static float ConstrainAxis(float min, float max, float areaMin, float areaMax, bool keepLow)
    {
        if (max - min > areaMax - areaMin)
        {
            // Too big to fit: keep the leading edge (left, or top) on the area's edge and let the rest run out.
            if (keepLow) return min > areaMin ? areaMin - min : (max < areaMax ? areaMax - max : 0f);
            return max < areaMax ? areaMax - max : (min > areaMin ? areaMin - min : 0f);
        }
        if (min < areaMin) return areaMin - min;
        if (max > areaMax) return areaMax - max;
        return 0f;
    }

    /// <summary>Anchors move the clip region's sides (or, without clipping, the panel itself).</summary>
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

        Vector3 pos = transform.localPosition;
        if (mClipping == UIDrawCall.Clipping.None)
        {
            transform.localPosition = new Vector3(pos.x + (left + right - cur.x - cur.z) * 0.5f, pos.y + (bottom + top - cur.y - cur.w) * 0.5f, pos.z);
            return;
        }
        mClipRange = new Vector4(0.5f * (left + right) - pos.x - mClipOffset.x, 0.5f * (bottom + top) - pos.y - mClipOffset.y, right - left, top - bottom);
    }

    void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
