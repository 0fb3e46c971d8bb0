/*
 * Keeps a vertical NGUI scroll list cheap by instantiating cells only for infos that fall inside
 * the clip region plus configurable buffers, spawning and despawning them through a SpawnPool.
 * Each info in the data collection carries its own localPosition, extents and bind state:
 * UpdateCellPositions stacks the infos, CalculateBounds derives the content bounds from the first
 * and last info, and UpdateVisibleCellData binds or unbinds cells against bufferBounds. A
 * coroutine started in OnEnable wakes at the end of each frame. It runs a full reset when the
 * collection reference changed or the collection reports a reset, and an incremental update when
 * the panel moved or the collection reports a modification. OnMove, hooked to panel.onClipMove in
 * Start, only raises the reposition flag; the layout work itself happens in that coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using AdvancedInspector;
using MisaTix.Library;
using UnityEngine;
using Object = UnityEngine.Object;

    public abstract class PooledScrollViewBase<T> : UIScrollView where T : class, IScrollViewCellInfo
    {
        public SpawnPool cellPool;
        public Vector2 cellPadding;
        /// <summary>
        /// The four buffers widen the clipped area in bufferBounds on their own side, so cells
        /// slightly outside the view are already spawned before they scroll in.
        /// </summary>
        public int topBuffer;
        public int bottomBuffer;
        public int leftBuffer;
        public int rightBuffer;
        private int _lastMoveFrame;
        /// <summary>
        /// True only during the frame in which OnMove last recorded a panel movement.
        /// </summary>
        public bool isMoving
        {
            get { return (_lastMoveFrame == Time.frameCount); }
        }

        private IPooledScrollViewCellInifoCollection<T> _data;
        public bool reposition { get; set; }
        protected bool mBackingDataChanged { get; private set; }
        /// <summary>
        /// Only assigning a different collection reference sets mBackingDataChanged, which makes
        /// the coroutine do a full reset; reassigning the same collection does nothing.
        /// </summary>
        public IPooledScrollViewCellInifoCollection<T> data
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
        /// Computed lazily and cached until mCalculatedBounds is cleared, which
        /// OnUpdateCellPositions and OnResetCellPositions do through InvalidateBounds after moving
        /// cells.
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
        /// With clipping, the clip region's centre (x,y) and size (z,w) are grown by the buffers,
        /// for example clip (0,0,400,600) with topBuffer 100 and bottomBuffer 50 gives y from -350
        /// to 400. Without clipping the view size is used and the buffers are ignored.
        /// </summary>
        public Bounds bufferBounds
        {
            get
            {
                var curSize = panel.GetViewSize();
                var clip = panel.finalClipRegion;
                var v3Center = new Vector3(clip.x, clip.y);
                if (panel.clipping != UIDrawCall.Clipping.None)
                {
                    var hdy = clip.w / 2;
                    var hdx = clip.z / 2;
                    var max = new Vector3(clip.x + hdx + rightBuffer, clip.y + hdy + topBuffer);
                    var min = new Vector3(clip.x - hdx - leftBuffer, clip.y - hdy - bottomBuffer);
                    var bounds = new Bounds();
                    bounds.SetMinMax(min, max);
                    return bounds;
                }
                return new Bounds(v3Center, new Vector3(curSize.x, curSize.y));
            }
        }

        protected PooledScrollViewBase()
        {
        }

        /// <summary>
        /// Init runs first so OnInit has had its chance before data is read; if data is still null
        /// the info is silently dropped.
        /// </summary>
        public void AddCell(T cellInfo)
        {
            Init();
            if (data != null)
                data.Add(cellInfo);
        }

        /// <summary>
        /// Lays the infos out top-down for Top or bottom-up for Bottom, each centred extents.y from
        /// the running edge, which then moves by the full height plus cellPadding.y. With extents.y
        /// 50 and padding 10 under Top, the first cell sits at y -50 and the second at -160. Both
        /// branches give x = cellPadding.x, and other pivots leave positions untouched.
        /// </summary>
        protected virtual void UpdateCellPositions()
        {
            if (data == null || data.values == null) return;

            var nextPos = Vector3.zero;
            foreach (var cell in data.values)
            {
                switch (contentPivot)
                {
                    case UIWidget.Pivot.Top:
                        var pos = nextPos - new Vector3(-cellPadding.x, cell.extents.y);
                        cell.localPosition = pos;
                        nextPos -= new Vector3(0, (2*cell.extents.y) + cellPadding.y);
                        break;
                    case UIWidget.Pivot.Bottom:
                        var poss = nextPos + new Vector3(cellPadding.x, cell.extents.y);
                        cell.localPosition = poss;
                        nextPos += new Vector3(0, (2 * cell.extents.y) + cellPadding.y);
                        break;
                }

            }
        }

        /// <summary>
        /// Infos that currently hold a spawned cell; it is the only record of what must be
        /// despawned later.
        /// </summary>
        private readonly HashSet<T> _visibleLastFrame = new HashSet<T>();

        private bool _isInitialized;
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

        /// <summary>
        /// Number of bound infos at the start of the most recent UpdateVisibleCellData pass.
        /// </summary>
        public int lastFrameVisible;

        /// <summary>
        /// Edit mode does nothing because no cells are spawned outside play mode.
        /// </summary>
        protected void UpdateVisibleCellData()
        {
            if (!Application.isPlaying) return;

            // Setup bounds
            if (data == null || data.values == null)
            {
                return;
            }
            var b = bufferBounds;

            var allVisibleItems = data.values;

            // Starts as a copy of the bound set; every info still present in data is struck off
            // below, so what remains are infos that left the collection while holding a cell.
            var noLongerVisible = new HashSet<T>(_visibleLastFrame);
            lastFrameVisible = _visibleLastFrame.Count;
            foreach (var infoObj in allVisibleItems)
            {
                var info = infoObj;

                bool isVisible = info.IsContainedIn(b);

                if (noLongerVisible.Contains(infoObj))
                    noLongerVisible.Remove(infoObj);

                // not visible but still bound
                if (!isVisible && info.isBound)
                {
                    if (_visibleLastFrame.Contains(infoObj))
                        _visibleLastFrame.Remove(infoObj);
                    // Despawned cells go back under the pool's own transform before the info
                    // releases its reference.
                    cellPool.Despawn(info.cellTransform, cellPool.transform);
                    info.Unbind();
                }
                // visible but not bound yet
                else if (isVisible && !info.isBound)
                {
                    // New cells are parented to this scroll view so they move with the panel's
                    // content.
                    var cellGO = cellPool.Spawn(info.cellPrefab, transform);
                    info.BindCell(cellGO);
                    _visibleLastFrame.Add(info);
                }
            }
            // Clean up any invisible items that did not have their cells removed
            foreach (var outOfBounds in noLongerVisible)
            {
                // These infos were not visited by the loop above because they are gone from data,
                // so their cells are returned here.
                if (_visibleLastFrame.Contains(outOfBounds))
                {
                    if (outOfBounds.isBound)
                    {
                        cellPool.Despawn(outOfBounds.cellTransform);
                        outOfBounds.Unbind();
                    }
                    _visibleLastFrame.Remove(outOfBounds);
                }
            }
        }

        /// <summary>
        /// Also stamps the frame that isMoving compares against.
        /// </summary>
        protected virtual void OnMove(UIPanel p)
        {
            // Only want to update position if this call is coming in not as the result of some data setting, but from 
            // the actual movement of the panel.
            if (mBackingDataChanged) return;
            
            reposition = true;
            _lastMoveFrame = Time.frameCount;
        }

        /// <summary>
        /// ResetPosition runs after the panel callback is attached so the starting scroll position
        /// is applied once the view is set up.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            Init();
            panel.onClipMove = OnMove;
            ResetPosition();
        }

        /// <summary>
        /// reposition is set so the coroutine's first pass lays out whatever data is already
        /// assigned.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            if (Application.isPlaying)
            {
                Init();
                StartCoroutine(RepositionCoroutine());
                reposition = true;
            }
        }

        /// <summary>
        /// In edit mode or with no infos, returns a placeholder as wide as the clip region and 20
        /// high at the origin. For Top pivots the first info's top-right corner is the max and the
        /// last info's bottom-left the min: first at (0,-50) and last at (0,-160), both with
        /// extents (100,50), give min (-100,-210) and max (100,0). Bottom pivots swap the roles,
        /// and any other pivot yields empty bounds at the origin.
        /// </summary>
        private Bounds CalculateBounds()
        {
            
            var pRegion = panel.finalClipRegion;
            // Initialize the bounds with the local widget's bounds
            if (!Application.isPlaying ||  data == null || data.Count < 1)
            {
                return new Bounds(Vector3.zero, new Vector3(pRegion.z, 20));
            }
            
            var firstInfo = data.first;
            var lastInfo = data.last;

            var bounds = new Bounds();

            switch (contentPivot)
            {
                case UIWidget.Pivot.TopLeft:
                case UIWidget.Pivot.Top:
                case UIWidget.Pivot.TopRight:
                    var right = firstInfo.localPosition + firstInfo.extents;
                    var left = lastInfo.localPosition - lastInfo.extents;
                    bounds.SetMinMax(left, right);
                    break;
                case UIWidget.Pivot.BottomLeft:
                case UIWidget.Pivot.Bottom:
                case UIWidget.Pivot.BottomRight:
                    var top = lastInfo.localPosition + lastInfo.extents;
                    var bottom = firstInfo.localPosition - firstInfo.extents;
                    bounds.SetMinMax(bottom, top);
                    break;
            }
            return bounds;
        }
        /// <summary>
        /// Every tracked info is unbound before the pool despawns all instances, so no info keeps a
        /// reference to a recycled cell.
        /// </summary>
        protected void ResetVisibleInfos()
        {
            foreach (var visibleInfo in _visibleLastFrame)
            {
                visibleInfo.Unbind();
            }
            cellPool.DespawnAll();
            _visibleLastFrame.Clear();
        }


        /// <summary>
        /// Order matters: positions change first, bounds are invalidated so they follow the new
        /// positions, and visibility is checked against them before the scroll position is clamped
        /// or reset.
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
                // This is where we reposition the panel
                UpdatePosition();
            }
        }
        /// <summary>
        /// Everything is despawned and the view returned to its start before layout, so visibility
        /// is judged from the top; the second ResetPosition applies against the freshly computed
        /// bounds.
        /// </summary>
        protected virtual void OnResetCellPositions()
        {
            ResetVisibleInfos();
            ResetPosition();

            UpdateCellPositions();
            InvalidateBounds();

            UpdateVisibleCellData();

            ResetPosition();

        }


        /// <summary>
        /// Waiting for end of frame lets all data changes and panel moves of a frame collapse into
        /// one layout pass, and the reset branch wins over the update branch.
        /// </summary>
        private IEnumerator RepositionCoroutine()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                if (_data == null)
                    continue;

                if (mBackingDataChanged || _data.dataWasReset)
                {
                    OnResetCellPositions();
                    // mBackingDataChanged is only cleared here, so OnMove ignores panel movement
                    // until a full reset has run.
                    mBackingDataChanged = false;
                    reposition = false;
                }
                else if (reposition || _data.dataWasModified)
                {
                    OnUpdateCellPositions();
                    reposition = false;
                }
                else
                    continue;


            }
        }

    }
