/*
 * Holds the layout record for one scroll-view entry, meaning its data, prefab and position, while
 * a live cell instance is bound to it and later released. Until a cell is bound, extents come from
 * the prefab's TCell component. BindCell lets the instance's values take over, has subclasses draw
 * the data through SetVisuals, and moves the cell to the stored position. Setting localPosition
 * while bound moves the cell as well, and Unbind resets the instance's visuals and drops both
 * references.
 */
using System;
using UnityEngine;

public abstract class ScrollViewCellInfoBase<TData, TCell> : IScrollViewCellInfo
    where TData : class
    where TCell : MonoBehaviour, IScrollViewCell
{
    private Vector3 _localPosition;
    protected TData mCellData;
    private readonly TCell _cellPrefab;
    protected TCell mCellInstance;
    private Transform _cellTransform;

    public virtual Vector3 extents
    {
        get { return mCellView.extents; }
    }

    #region IScrollViewCellInfo implementation

    public Transform cellPrefab { get; private set; }

    public Type cellType
    {
        get { return typeof (TCell); }
    }

    public bool isBound
    {
        get { return mCellInstance != null; }
    }

    public Vector3 localPosition
    {
        get
        {
            return _localPosition;
        }
        set
        {
            _localPosition = value;
            if (isBound)
            {
                cellTransform.localPosition = _localPosition;
            }
        }
    }

    public object cellData
    {
        get { return mCellData; }
    }

    public TCell mCellView
    {
        get { return mCellInstance ?? _cellPrefab; }
    }

    public Transform cellTransform
    {
        get { return _cellTransform; }
    }

    #endregion

    protected abstract void SetVisuals(TCell cell);

    protected ScrollViewCellInfoBase(Transform prefab, TData data)
    {
        cellPrefab = prefab;
        _cellPrefab = cellPrefab.GetComponent<TCell>();
        mCellData = data;
    }

    public void Unbind()
    {
        if (mCellInstance != null)
        {
            mCellInstance.ResetVisuals();
            mCellInstance = null;
        }
        _cellTransform = null;
    }

    public void BindCell(Transform cellTrans)
    {
        mCellInstance = cellTrans.GetComponent<TCell>();
        SetVisuals(mCellInstance);
        _cellTransform = cellTrans;
        _cellTransform.localPosition = localPosition;
    }

    public virtual bool IsContainedIn(Bounds bounds)
    {
        // The entry counts as inside when either position + extents or position - extents lies in
        // bounds; for example, position (0,0,0) with extents (1,1,0) checks (1,1,0) and (-1,-1,0).
        return bounds.Contains(localPosition + extents) || bounds.Contains(localPosition - extents);
    }
}
