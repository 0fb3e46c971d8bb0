// Stand-in for NGUI: NGUIMath, bounds of widget trees, pivots and spring interpolation.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>Where the pivot sits across a rectangle: (0,0) bottom-left .. (1,1) top-right.</summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        var v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
    {
        return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        return CalculateRelativeWidgetBounds(relativeTo, content, false);
    }

    /// <summary>Bounds, in relativeTo's space, of every widget under content (enabled and active ones unless considerInactive).</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
        bool any = false;
        var b = new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
        foreach (UIWidget w in widgets)
        {
            if (!considerInactive && !w.enabled) continue;
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(corner);
                if (!any)
                {
                    b = new Bounds(p, Vector3.zero);
                    any = true;
                }
                else b.Encapsulate(p);
            }
        }
        return b;
    }

    /// <summary>Share of the remaining distance a spring covers in deltaTime (exponential approach).</summary>
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        return 1f - Mathf.Exp(-strength * deltaTime);
    }

    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        return Mathf.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    /// <summary>Spends this frame's share of the remaining momentum: returns it and leaves the rest in velocity.</summary>
    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        Vector3 spent = velocity * SpringLerp(strength, deltaTime);
        velocity -= spent;
        return spent;
    }

    /// <summary>A screen height in pixels expressed at 96 dots per inch.</summary>
    public static int AdjustByDPI(float height)
    {
        float dpi = Screen.dpi;
        if (dpi <= 0f) return Mathf.RoundToInt(height);
        return Mathf.RoundToInt(height * 96f / dpi);
    }

    /// <summary>A pixel rectangle (y from the top) in a width x height texture as 0..1 texture coordinates (y from the bottom).</summary>
    public static Rect ConvertToTexCoords(Rect rect, int width, int height)
    {
        if (width == 0 || height == 0) return rect;
        Rect final = Rect.MinMaxRect(rect.xMin / width, 1f - rect.yMax / height, rect.xMax / width, 1f - rect.yMin / height);
        return final;
    }
}
