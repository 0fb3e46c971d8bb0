using UnityEngine;
using System;

/// <summary>
/// Implementation of the cell used for <see cref="VirtualScrollView"/>
/// See examople implementation on <see cref="VirtualScrollViewCellInfo"/>
/// </summary>
public abstract class ScrollViewCellInfoBase<TData,TCell> : IScrollViewCellInfo
    where TData : class
    where TCell : MonoBehaviour, IScrollViewCell
{
    #region Private Members
    private Vector3 _localPosition;
    protected TData mCellData;
    private readonly TCell _cellPrefab;
    protected TCell mCellInstance;
    private Transform _cellTransform;
    #endregion

    #region Abstract Methods

    /// <summary>
    /// Sets the cell based on the cell info and validates it.
    /// </summary>
    /// <param name="cell">Cell.</param>
    protected abstract void SetVisuals(TCell cell);

    #endregion

    #region Properties
    /// <summary>
    /// The extents of the cell.
    /// </summary>
    /// <returns>The extents.</returns>
    public virtual Vector3 extents
    {
        get
        {
            // Before binding, extents come from the prefab, so layout can be measured without an
            // instance.
            return mCellView.extents;
        }
    }

    /// <summary>
    /// Gets or sets the cell prefab.
    /// </summary>
    /// <value>The cell prefab.</value>
    public Transform cellPrefab
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the type of the cell.
    /// </summary>
    /// <value>The type of the cell.</value>
    public Type cellType
    {
        get
        {
            return typeof (TCell);
        }
    }

    /// <summary>
    /// If this is true, that means BindCell has been performed.
    /// </summary>
    /// <value><c>true</c> if this instance is bound; otherwise, <c>false</c>.</value>
    public bool isBound
    {
        get
        {
            // Bound exactly while a cell instance is attached; Unbind clears it.
            return mCellInstance != null;
        }
    }

    /// <summary>
    /// Gets or sets the local position.
    /// </summary>
    /// <value>The local position.</value>
    public Vector3 localPosition
    {
        get
        {
            return _localPosition;
        }
        set
        {
            _localPosition = value;
            // The position is kept while unbound and applied on the next BindCell.
            if (isBound)
            {
                cellTransform.localPosition = _localPosition;
            }
        }
    }


    public object  cellData
    {
        get
        {
            return mCellData;
        }
    }

    /// <summary>
    /// Gets the cell instance if it exists, otherwise return the prefab
    /// </summary>
    /// <value>The cell view.</value>
    public TCell mCellView
    {
        get
        {
            return mCellInstance ?? _cellPrefab;
        }
    }

    /// <summary>
    /// Gets the cell transform, which should be the same transform as the mono behavior
    /// </summary>
    /// <value>The cell transform.</value>
    public Transform cellTransform
    {
        get
        {
            return _cellTransform;
        }
    }
    #endregion

    /// <summary>
    /// Not really used currently, but can be used for setting extra things on the cell data
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="data"></param>
    protected ScrollViewCellInfoBase(Transform prefab, TData data)
    {
        cellPrefab = prefab;
        // Precondition: the prefab carries a TCell, which mCellView falls back on before binding.
        _cellPrefab = cellPrefab.GetComponent<TCell>();
        mCellData = data;
    }

    #region Methods

    /// <summary>
    /// Called when the cell has been unbouned.
    /// </summary>
    public void Unbind()
    {
        // Let the cell know that it has been unbound
        if (mCellInstance != null)
        {
            // Resets the reused instance so it carries no visuals from this row.
            mCellInstance.ResetVisuals();
            mCellInstance = null;
        }

        _cellTransform = null;
    }

    /// <summary>
    /// Called when the cell has been bound.
    /// </summary>
    /// <param name="cellTrans"></param>
    public void BindCell(Transform cellTrans)
    {
        mCellInstance = cellTrans.GetComponent<TCell>();
        // cellTransform is still unset while SetVisuals runs.
        SetVisuals(mCellInstance);
        _cellTransform = cellTrans;
        // Applies the position stored while unbound to the newly attached transform.
        _cellTransform.localPosition = localPosition;
    }

    /// <summary>
    /// Determines whether this instance is contained in the specified bounds.
    /// </summary>
    /// <returns><c>true</c> if this instance is contained in the specified bounds; otherwise, <c>false</c>.</returns>
    /// <param name="bounds">Bounds.</param>
    public virtual bool IsContainedIn(Bounds bounds)
    {
        // Counts as contained when either opposite corner is inside, so a partly visible cell
        // counts. For example, position (0,-100) with extents (50,20) tests corners (50,-80) and
        // (-50,-120).
        return bounds.Contains(localPosition + extents) || bounds.Contains(localPosition - extents);
    }

    #endregion
}
