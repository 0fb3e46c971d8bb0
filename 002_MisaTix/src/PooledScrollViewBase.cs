/*
 * Extends the scroll view so that only cells near the visible area own pooled game objects. Cells
 * are laid out in one column from the backing collection. Each visibility pass spawns a pooled
 * transform for cells inside the clip region widened by the buffers and despawns the rest. A
 * coroutine started in OnEnable runs at the end of each frame. It does a full reset when the
 * collection is replaced or reports a reset, and a lighter re-layout when the panel moved or the
 * collection reports a modification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PathologicalGames;

public abstract class PooledScrollViewBase : UIScrollView
{
	#region Fields

	public SpawnPool cellPool;

	public Vector2 cellPadding;

	/// <summary>
	/// Distances added beyond each clip edge, so cells just outside the view are spawned before
	/// they scroll in.
	/// </summary>
	public int topBuffer;
    public int bottomBuffer;
    public int leftBuffer;
    public int rightBuffer;

	private int _lastMoveFrame;
	
	/// <summary>
	/// Backing data class for the scroll view.
	/// </summary>
    private IPooledScrollViewCellInfoCollection _data;

	private bool _isInitialized;

	public int lastFrameVisible;

    #endregion Fields

    #region Properties

    /// <summary>
    /// True only in the frame in which OnMove last recorded a panel move.
    /// </summary>
    public bool isMoving
    {
		get
		{
			return (_lastMoveFrame == Time.frameCount);
		}
    }

    public bool reposition { get; set; }

    protected bool mBackingDataChanged { get; private set; }

    /// <summary>
    /// Assigning a different collection flags a pending full reset; assigning the same one changes
    /// nothing.
    /// </summary>
    public IPooledScrollViewCellInfoCollection data
	{
		get { return _data; }
		set
		{
			if (value != _data)
			{
				_data = value;
                mBackingDataChanged = true;
			}
		}
	}
	/// <summary>
	/// Cached in mBounds until mCalculatedBounds is cleared, then recomputed from the first and
	/// last cells.
	/// </summary>
	public override Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mTrans = transform;
				mBounds = CalculateBounds();
			}
			return mBounds;
		}
	}

	/// <summary>
	/// Example: a clip region centered at (0,0), 300 wide and 400 tall, with top and bottom buffers
	/// of 50 and no side buffers, gives min (-150,-250) and max (150,250). Without clipping, the
	/// panel's view size is used with no buffers.
	/// </summary>
	public Bounds bufferBounds
	{
		get
		{
			Vector2 panelViewSize = panel.GetViewSize();

			var shouldClip = panel.clipping != UIDrawCall.Clipping.None;
			var clippingRegion = panel.finalClipRegion;
			var clippingCenter = new Vector3(clippingRegion.x, clippingRegion.y);
			if (shouldClip)
			{
				float halfHeight = clippingRegion.w / 2f;
				float halfWidth = clippingRegion.z / 2f;

				Vector3 max = new Vector3(clippingRegion.x + halfWidth + rightBuffer, clippingRegion.y + halfHeight + topBuffer);
				Vector3 min = new Vector3(clippingRegion.x - halfWidth - leftBuffer, clippingRegion.y - halfHeight - bottomBuffer);

                Bounds b = new Bounds();
                b.SetMinMax(min, max);
                return b;
			}
			else
			{
				return new Bounds(clippingCenter, new Vector3(panelViewSize.x, panelViewSize.y));
			}
		}
	}

	#endregion Properties

	#region UI Updating Methods

	/// <summary>
	/// Update the position of each cell game object while handling the logical position of each cell.
	/// </summary>
	protected virtual void UpdateCellPositions()
    {
		if (data == null || data.values == null) return;

        // With Top, a cell with extents.y 20 and padding.y 4 is centered at y -20, and the next
        // cell starts at -44. Bottom stacks upward the same way. Both pivots offset x by
        // +cellPadding.x, and other pivots leave positions unchanged.
        Vector3 localPosition = Vector3.zero;

		foreach (var cell in data.values)
		{
			switch (contentPivot)
			{
				case UIWidget.Pivot.Top:
					cell.localPosition = localPosition - new Vector3(-cellPadding.x, cell.extents.y); 
					localPosition -= new Vector3(0, 2 * cell.extents.y + cellPadding.y);
					break;

				case UIWidget.Pivot.Bottom:
					cell.localPosition = localPosition + new Vector3(cellPadding.x, cell.extents.y);
					localPosition += new Vector3(0, 2 * cell.extents.y + cellPadding.y);
					break;
			}
		}
	}
	private void Init()
	{
		if (!_isInitialized)
		{
			OnInit();
			_isInitialized = true;
		}
	}

	protected virtual void OnInit()
	{
	}

    private readonly HashSet<IScrollViewCellInfo> _visibleLastFrame = new HashSet<IScrollViewCellInfo>();

	protected void UpdateVisibleCellData()
	{
		if (!Application.isPlaying || data == null || data.values == null) return;

		var bufferBounds = this.bufferBounds;
        var newVisibleSet = data.values;
        // Every cell still in the data is struck from this copy, so what remains are cells that
        // left the collection while still bound.
        var toRemove = new HashSet<IScrollViewCellInfo>(_visibleLastFrame);
        lastFrameVisible = _visibleLastFrame.Count;

        // Despite the names, visibleMax becomes the lowest visible bottom edge and visibleMin the
        // highest visible top edge, each clamped by the content bounds.
        float visibleMax = bounds.max.y;
        float visibleMin = bounds.min.y;

		foreach (var c in newVisibleSet)
        {
            var cell = c;
            var visible = cell.IsContainedIn(bufferBounds);
            if (toRemove.Contains(c))
            {
                toRemove.Remove(c);
            }
            if (!visible && cell.isBound)
            {
                if (_visibleLastFrame.Contains(c))
                {
                    _visibleLastFrame.Remove(c);
                }

                cellPool.Despawn(cell.cellTransform, cellPool.transform);
                cell.Unbind();
            }
            else if (visible && !cell.isBound)
            {
                var cellTransform = cellPool.Spawn(cell.cellPrefab, transform);
                cell.BindCell(cellTransform);
                _visibleLastFrame.Add(cell);
            }

            if (visible)
            {
				visibleMax = Mathf.Min(visibleMax, c.localPosition.y-c.extents.y);
                visibleMin = Mathf.Max(visibleMin, c.localPosition.y+c.extents.y);
            }
				
        }
        foreach (var cell in toRemove)
        {
            if (_visibleLastFrame.Contains(cell))
            {
                if (cell.isBound)
                {
                    cellPool.Despawn(cell.cellTransform);
                    cell.Unbind();
                }

                _visibleLastFrame.Remove(cell);
            }
        }

        // With nothing bound, the view is pulled back inside its content. When idle, it snaps to
        // vertical drag 0 if the highest top edge is below the view's upper edge. It snaps to 1 if
        // the visible cells end above that edge, or end above the lower edge while their top is
        // above the upper edge. The second check runs last and wins.
        if (_visibleLastFrame.Count == 0)
        {
            RestrictWithinBounds(false);
        }
        else if (!isMoving && !isDragging)
        {
            var clippingRegion = panel.finalClipRegion;
            var lowerViewBound = clippingRegion.y - clippingRegion.w * .5f;
            var upperViewbound = clippingRegion.y + clippingRegion.w * .5f;

            if(visibleMin < Mathf.Floor(upperViewbound))
                SetDragAmount(0.5f, 0f, false);


            if(visibleMax > Mathf.Ceil(upperViewbound) ||
                visibleMax > Mathf.Ceil(lowerViewBound) && visibleMin > Mathf.Ceil(upperViewbound))
                SetDragAmount(0.5f, 1f, false);
        }

    }

	#endregion UI Updating Methods

	#region UI Event Handlers

    /// <summary>
    /// Ignored while a full reset is pending; otherwise it requests a re-layout and marks this
    /// frame as moving.
    /// </summary>
    protected virtual void OnMove(UIPanel p)
    {
        if (!mBackingDataChanged)
        {
            reposition = true;
			_lastMoveFrame = Time.frameCount;
        }
    }

	#endregion UI Event Handlers
	#region UI Event Function overrides

	protected override void Start()
	{
		base.Start();
		Init();
		panel.onClipMove = OnMove;
		ResetPosition();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (Application.isPlaying)
		{
			Init();
			// Unity stops coroutines when the object is disabled, so the end-of-frame loop
			// restarts on each enable.
			StartCoroutine(RepositionCoroutine());
			reposition = true;
		}
	}

	#endregion UI Event Function overrides

	/// <summary>
	/// Outside play mode or without data, returns a placeholder as wide as the clip region and 20
	/// tall. Otherwise it spans from the first cell's outer edge to the last's: the first cell is
	/// on top for Top pivots and at the bottom for Bottom pivots. Other pivots give empty bounds at
	/// the origin.
	/// </summary>
	private Bounds CalculateBounds()
	{
		var clipping = panel.finalClipRegion;
		
		if (!Application.isPlaying || data == null || data.Count < 1)
		{
            return new Bounds(Vector3.zero, new Vector3(clipping.z, 20));
		}

		IScrollViewCellInfo c1 = data.first;
        IScrollViewCellInfo c2 = data.last;

        Bounds b = new Bounds();
		switch (contentPivot)
		{
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.TopRight:
                {
                    var max = (c1.localPosition + c1.extents);
                    var min = (c2.localPosition - c2.extents);
                    b.SetMinMax(min,max);

					break;
				}

			case UIWidget.Pivot.Bottom:
			case UIWidget.Pivot.BottomLeft:
			case UIWidget.Pivot.BottomRight:
				{
                   
                    var max = (c2.localPosition + c2.extents);
                    var min = (c1.localPosition - c1.extents);
                    b.SetMinMax(min, max);

					break;
				}
		}

		return b;
	}

    protected void ResetVisibleInfos()
    {
        foreach (var c in _visibleLastFrame)
        {
            if (c.cellTransform != null)
            {
                cellPool.Despawn(c.cellTransform);
            }
            c.Unbind();
        }
        _visibleLastFrame.Clear();
    }

	/// <summary>
	/// Layout must come before InvalidateBounds and the visibility pass, since both read cell
	/// positions. Content that need not scroll vertically is reset to its start.
	/// </summary>
	protected virtual void OnUpdateCellPositions()
	{
		UpdateCellPositions();
		InvalidateBounds();
		UpdateVisibleCellData();

        if (!shouldMoveVertically)
        {
            ResetPosition();
        }
        else
        {
            UpdatePosition();
        }
	}

	/// <summary>
	/// Despawning everything first keeps old cells from surviving a data change. The view is reset
	/// before visibility is measured, then reset and restricted again for the new content size.
	/// </summary>
	protected virtual void OnResetCellPositions()
	{
        ResetVisibleInfos();
		ResetPosition();
		UpdateCellPositions();
		InvalidateBounds();
		UpdateVisibleCellData();
		ResetPosition();
        RestrictWithinBounds(true);
    }
    private IEnumerator RepositionCoroutine()
    {
        while (true)
        {
            // Runs after every Update of the frame has changed the data. A full reset takes
            // priority, and a cleared collection still resets so its cells are despawned.
            yield return new WaitForEndOfFrame();

			if(_data != null)
			{ 
	            if (mBackingDataChanged || _data.dataWasReset)
	            {
	                OnResetCellPositions();
	                mBackingDataChanged = false;
					reposition = false;
				}

	            else if (reposition || _data.dataWasModified)
	            {
	                OnUpdateCellPositions();
					reposition = false;
				}
			}
			else if (mBackingDataChanged)
			{
				OnResetCellPositions();
				mBackingDataChanged = false;
				reposition = false;
			}
        }
    }
}
