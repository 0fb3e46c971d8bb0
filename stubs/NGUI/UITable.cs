// Stand-in for NGUI: UITable, lays its active children out in rows and columns sized by their widgets' bounds.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public enum Direction
    {
        Down,
        Up,
    }

    public delegate void OnReposition();

    /// <summary>Children per row; 0 puts them all in one column.</summary>
    public int columns = 0;
    public Direction direction = Direction.Down;
    public bool sorted = false;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;

    protected bool mReposition;
    protected bool mStarted;

    /// <summary>Setting it lays the table out on the next Update.</summary>
    public bool repositionNow
    {
        get { return mReposition; }
        set
        {
            if (!value) return;
            mReposition = true;
            enabled = true;
        }
    }

    public List<Transform> GetChildList()
    {
        Transform t = transform;
        var children = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
        }
        if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return children;
    }

    protected void Start()
    {
        mStarted = true;
        Reposition();
    }

    protected void Update()
    {
        if (mReposition) Reposition();
    }

    /// <summary>Each column is as wide as its widest cell and each row as tall as its tallest, plus padding on every side.</summary>
    public void Reposition()
    {
        if (!mStarted)
        {
            mReposition = true;
            return;
        }
        mReposition = false;
        List<Transform> children = GetChildList();
        int cols = columns > 0 ? columns : 1;
        int rows = (children.Count + cols - 1) / cols;
        var bounds = new Bounds[children.Count];
        var colWidth = new float[cols];
        var rowHeight = new float[Mathf.Max(rows, 1)];
        for (int i = 0; i < children.Count; ++i)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i], !hideInactive);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
        }

        float y = 0f;
        for (int r = 0; r < rows; ++r)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < children.Count; ++c)
            {
                int i = r * cols + c;
                Bounds b = bounds[i];
                Transform child = children[i];
                Vector3 pos = child.localPosition;
                pos.x = x + padding.x - b.min.x;
                pos.y = direction == Direction.Down ? -(y + padding.y) - b.max.y : y + padding.y - b.min.y;
                child.localPosition = pos;
                x += colWidth[c] + padding.x * 2f;
            }
            y += rowHeight[r] + padding.y * 2f;
        }

        if (onReposition != null) onReposition();
    }
}
