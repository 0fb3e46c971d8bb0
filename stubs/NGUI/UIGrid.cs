// Stand-in for NGUI: UIGrid, lays its active children out in fixed-size cells, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;

    /// <summary>Corner of the laid-out block that sits at the grid's origin.</summary>
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    /// <summary>Cells per row (horizontal) or column (vertical); 0 for no limit.</summary>
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>Children spring to their cells instead of jumping.</summary>
    public bool animateSmoothly = false;
    public bool hideInactive = true;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    protected bool mReposition;
    protected bool mStarted;

    /// <summary>Setting it lays the grid out on the next Update.</summary>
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

    /// <summary>Children in layout order: active ones (or all when hideInactive is off), sorted as asked.</summary>
    public List<Transform> GetChildList()
    {
        Transform t = transform;
        var children = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
        }
        switch (sorting)
        {
            case Sorting.Alphabetic:
                Sort(children, (a, b) => string.CompareOrdinal(a.name, b.name));
                break;
            case Sorting.Horizontal:
                Sort(children, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
                break;
            case Sorting.Vertical:
                Sort(children, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
                break;
            case Sorting.Custom:
                if (onCustomSort != null) Sort(children, onCustomSort);
                break;
        }
        return children;
    }

    /// <summary>Stable sort, so equal keys keep their child order.</summary>
    static void Sort(List<Transform> list, System.Comparison<Transform> cmp)
    {
        var indexed = new List<KeyValuePair<int, Transform>>();
        for (int i = 0; i < list.Count; ++i) indexed.Add(new KeyValuePair<int, Transform>(i, list[i]));
        indexed.Sort((a, b) =>
        {
            int c = cmp(a.Value, b.Value);
            return c != 0 ? c : a.Key.CompareTo(b.Key);
        });
        for (int i = 0; i < list.Count; ++i) list[i] = indexed[i].Value;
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

    /// <summary>Places the children in cells now (or at Start if the grid has not started yet).</summary>
    public void Reposition()
    {
        if (!mStarted)
        {
            mReposition = true;
            return;
        }
        mReposition = false;
        List<Transform> children = GetChildList();

        int x = 0, y = 0, maxX = 0, maxY = 0;
        var positions = new List<Vector3>(children.Count);
        foreach (Transform child in children)
        {
            float depth = child.localPosition.z;
            positions.Add(arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth));
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

        if (pivot != UIWidget.Pivot.TopLeft)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float spanX = arrangement == Arrangement.Horizontal ? maxX * cellWidth : maxY * cellWidth;
            float spanY = arrangement == Arrangement.Horizontal ? maxY * cellHeight : maxX * cellHeight;
            float fx = Mathf.Lerp(0f, spanX, po.x);
            float fy = Mathf.Lerp(-spanY, 0f, po.y);
            for (int i = 0; i < positions.Count; ++i) positions[i] = new Vector3(positions[i].x - fx, positions[i].y - fy, positions[i].z);
        }

        for (int i = 0; i < children.Count; ++i)
        {
            if (animateSmoothly && Application.isPlaying) SpringPosition.Begin(children[i].gameObject, positions[i], 15f);
            else children[i].localPosition = positions[i];
        }

        if (onReposition != null) onReposition();
    }
}
