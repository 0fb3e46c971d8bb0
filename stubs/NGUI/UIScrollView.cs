// Stand-in for NGUI: UIScrollView, moves its panel's content (transform one way, clip offset the other) within the content's bounds.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public delegate void OnDragNotification();

    /// <summary>Enabled scroll views.</summary>
    public static List<UIScrollView> list = new List<UIScrollView>();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public float scrollWheelFactor = 0.25f;
    public Vector2 customMovement = new Vector2(1f, 0f);

    /// <summary>Which corner of the content ResetPosition shows.</summary>
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    public OnDragNotification onDragFinished;
    public OnDragNotification onStoppedMoving;

    /// <summary>Movement still to be spent after a drag ends.</summary>
    public Vector3 currentMomentum = Vector3.zero;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected Bounds mBounds;
    protected bool mCalculatedBounds;
    protected bool mPressed;
    protected bool mDragStarted;
    protected bool mStarted;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public bool isDragging { get { return mPressed && mDragStarted; } }

    /// <summary>Bounds of the widgets under the scroll view, in its own space; cached until InvalidateBounds.</summary>
    public virtual Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mTrans = transform;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
            }
            return mBounds;
        }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
    }

    /// <summary>The content is taller than the clip region.</summary>
    public virtual bool shouldMoveVertically
    {
        get
        {
            float size = bounds.size.y;
            if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.y * 2f;
            return Mathf.RoundToInt(size - panel.height) > 0;
        }
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    protected virtual void Start()
    {
        mStarted = true;
        mTrans = transform;
    }

    void OnDisable()
    {
        list.Remove(this);
        mPressed = false;
        mDragStarted = false;
    }

    public void InvalidateBounds()
    {
        mCalculatedBounds = false;
    }

    /// <summary>Moves the content back inside the clip region: at once, or by a spring when not instant and the drag effect springs.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        Bounds b = bounds;
        Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
        if (!canMoveHorizontally) constraint.x = 0f;
        if (!canMoveVertically) constraint.y = 0f;
        if (constraint.sqrMagnitude <= 0.1f) return false;
        if (!instant && dragEffect == DragEffect.MomentumAndSpring)
        {
            SpringPanel.Begin(panel.gameObject, transform.localPosition + constraint, 13f);
        }
        else
        {
            MoveRelative(constraint);
            currentMomentum = Vector3.zero;
        }
        return true;
    }

    void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    /// <summary>Shows the part of the content that contentPivot names.</summary>
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this)) return;
        mCalculatedBounds = false;
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, false);
        SetDragAmount(pv.x, 1f - pv.y, true);
    }

    /// <summary>Scrolls so the clip region sits at (x, y) across the content: x 0 left .. 1 right, y 0 top .. 1 bottom.</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        DisableSpring();
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = panel.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float left = b.min.x + hx, right = b.max.x - hx;
        float bottom = b.min.y + hy, top = b.max.y - hy;
        if (panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= panel.clipSoftness.x;
            right += panel.clipSoftness.x;
            bottom -= panel.clipSoftness.y;
            top += panel.clipSoftness.y;
        }
        float ox = Mathf.Lerp(left, right, x);
        float oy = Mathf.Lerp(top, bottom, y);
        var move = new Vector3(canMoveHorizontally ? clip.x - ox : 0f, canMoveVertically ? clip.y - oy : 0f, 0f);
        if (move.sqrMagnitude > 0f) MoveRelative(move);
    }

    /// <summary>Keeps the view on the changed content: recomputes the bounds and, unless dragged, clamps into them.</summary>
    public void UpdatePosition()
    {
        mCalculatedBounds = false;
        if (!mPressed && restrictWithinPanel) RestrictWithinBounds(true);
    }

    /// <summary>Moves the content by relative; the clip offset moves the other way so the visible region stays put.</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
    }

    /// <summary>Called by UIDragScrollView on press and release of a child.</summary>
    public void Press(bool pressed)
    {
        if (pressed)
        {
            mPressed = true;
            mDragStarted = false;
            currentMomentum = Vector3.zero;
            DisableSpring();
            return;
        }
        bool wasDragging = mDragStarted;
        mPressed = false;
        mDragStarted = false;
        if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(dragEffect == DragEffect.None);
        if (wasDragging && onDragFinished != null) onDragFinished();
    }

    /// <summary>Called by UIDragScrollView for the mouse wheel.</summary>
    public void Scroll(float delta)
    {
        if (!enabled || !NGUITools.GetActive(gameObject) || scrollWheelFactor == 0f) return;
        DisableSpring();
        Vector3 offset = canMoveVertically ? new Vector3(0f, -delta * scrollWheelFactor * 100f, 0f) : new Vector3(delta * scrollWheelFactor * 100f, 0f, 0f);
        currentMomentum += offset;
    }

    /// <summary>After release the remaining momentum is spent a share per frame; onStoppedMoving when it runs out.</summary>
    void LateUpdate()
    {
        if (mPressed || currentMomentum == Vector3.zero) return;
        Vector3 step = NGUIMath.SpringDampen(ref currentMomentum, 9f, RealTime.deltaTime);
        MoveRelative(step);
        if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(dragEffect == DragEffect.None);
        if (currentMomentum.magnitude < 0.01f)
        {
            currentMomentum = Vector3.zero;
            if (onStoppedMoving != null) onStoppedMoving();
        }
    }
}
