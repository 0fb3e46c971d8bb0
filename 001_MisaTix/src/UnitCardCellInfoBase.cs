/*
 * Wraps one entity as a scroll-view entry that exists without a cell and can later be attached to
 * a pooled card. The base class keeps the prefab and a position, pushing the position to the
 * card's transform whenever one is bound. BindCell runs the subclass OnBind, then applies the
 * stored position, then marks itself bound; Unbind runs OnUnbind and clears the flag. The generic
 * class attaches to the TCell component, wires the card's click and long-press lists to the
 * entity, and copies title and subtitle into the card.
 */
using System;
using MisaTix.Library.Entities;
using UnityEngine;

public abstract class UnitCardCellInfoBase : IScrollViewCellInfo {
    public Transform cellPrefab { get; private set; }
    public bool isBound { get; private set; }

    public abstract Vector3 extents { get; }

    public abstract object cellData { get; }

    public abstract Type cellType { get; }
    public abstract int entityId { get; }
    public abstract Transform cellTransform { get; }

    public abstract void UpdateCellVisuals();
    protected abstract void OnUnbind();
    protected abstract void OnBind(Transform cellTrans);

    private Vector3 _localPosition;
    /// <summary>
    /// Stored even while unbound, so layout can position entries that have no card and BindCell can
    /// place the card later.
    /// </summary>
    public Vector3 localPosition {
        get { return _localPosition; }
        set {
            _localPosition = value;
            if (cellTransform != null) {
                cellTransform.localPosition = value;
            }
        }
    }

    protected UnitCardCellInfoBase(Transform prefab) {
        cellPrefab = prefab;
    }

    #region IPoolableScrollViewCellInfo Members
    public void UpdateInfoState() { }

    public bool IsContainedIn(Bounds bounds) {
        // An entry counts as contained when either corner lies inside the bounds, so one partly
        // overlapping the view counts; at position (0, 300, 0) with extents (100, 50, 0) the
        // tested points are (100, 350, 0) and (-100, 250, 0).
        return bounds.Contains(this.localPosition + extents) || bounds.Contains(this.localPosition - extents);
    }

    public void BindCell(Transform cellTrans) {
        OnBind(cellTrans);

        // Comes after OnBind because cellTransform is derived from the instance that OnBind
        // assigns.
        cellTransform.localPosition = _localPosition;

        isBound = true;
    }

    public void Unbind() {
        OnUnbind();

        isBound = false;
    }

    #endregion
}

public abstract class UnitCardCellInfoBase<TData, TCell> : UnitCardCellInfoBase where TData : Entity where TCell : UnitCardCellBase, IScrollViewCell {
    protected TData mCellData;
    protected TCell mCellInstance;
    private readonly TCell _cellPrefabComponent;

    protected UnitCardCellInfoBase(Transform prefab, TData data)
        : base(prefab) {
        this.mCellData = data;

        // Read once from the prefab so extents can be answered for entries that have no card yet.
        _cellPrefabComponent = cellPrefab.GetComponent<TCell>();
    }

    #region IPoolableScrollViewCellInfo Members

    public override void UpdateCellVisuals() {
        // Unbound entries have no card to draw into, so redraws are skipped until binding.
        if (isBound) {
            OnUpdateCellVisuals();
        }
    }

    #endregion

    #region IBindableCell Members

    protected override void OnBind(Transform cellTrans) {
        this.mCellInstance = cellTrans.GetComponent<TCell>();

        // Routes the card's click and long-press to this entity; OnUnbind removes them so a pooled
        // card given to another entry stops calling this one.
        EventDelegate.Add(mCellInstance.onClick, Entity_OnClick);
        EventDelegate.Add(mCellInstance.onLongPress, Entity_OnLongPress);

        this.OnUpdateCellVisuals();
    }

    protected override void OnUnbind() {
        EventDelegate.Remove(mCellInstance.onClick, Entity_OnClick);
        EventDelegate.Remove(mCellInstance.onLongPress, Entity_OnLongPress);

        if (this.mCellInstance != null) {
            this.mCellInstance.ResetVisuals();
            this.mCellInstance = null;
        }
    }
    #endregion

    public override Transform cellTransform {
        get { return mCellInstance != null ? mCellInstance.transform : null; }
    }

    public int lastUpdateFrameId { get; private set; }

    public override int entityId {
        // The collection keys entries by this value, so an entry with no data uses 0.
        get { return mCellData != null ? mCellData.ID : 0; }
    }

    public override object cellData {
        get { return mCellData; }
    }

    public override Type cellType {
        get { return typeof(TCell); }
    }

    public override Vector3 extents {
        get {
            if (isBound) {
                return mCellInstance.extents;
            }
            // Unbound entries report the prefab's size, letting layout measure every entry the
            // same way before any card exists.
            return _cellPrefabComponent.extents;
        }
    }

    /// <summary>
    /// Virtual so subclasses can fill more fields; it runs on bind and on each UpdateCellVisuals
    /// while bound.
    /// </summary>
    protected virtual void OnUpdateCellVisuals() {
        var title = mCellData.Title;
        this.mCellInstance.titleText = title;
        var subTitle = mCellData.SubTitle;
        this.mCellInstance.subTitleText = subTitle;
    }

    #region Event Callbacks

    private void Entity_OnClick() {
        mCellData.OnClick();
    }

    private void Entity_OnLongPress() {
        mCellData.OnLongPress();
    }

    #endregion
}
