/*
 * A pooled scroll-view card that shows a title and subtitle, tints two sprite color groups and
 * turns presses into click or long-press callbacks. Awake caches the color and depth controllers.
 * OnSpawned finds the enclosing UnitCardCellPooledScrollView, hides the widget and clears its
 * text, and Update shows it again one frame later. Update also redraws each frame and ends a held
 * press once it passes the long-press delay. OnPress chooses between onClick and onLongPress on
 * release. OnDespawned clears the callback lists and press state, so a recycled card does not
 * inherit the previous owner's handlers.
 */
using System.Collections.Generic;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(UISpriteColorGroupController))]
[RequireComponent(typeof(UIWidgetDepthGroupController))]
public class UnitCardCellBase : MonoBehaviour, IScrollViewCell {
    /// <summary>
    /// Press length in seconds, measured with RealTime, at which a held press becomes a long press
    /// instead of a click.
    /// </summary>
    private const float _longPressDelay = 0.5f;

    public UIWidget widget;
    public UILabel titleLabel;
    public UILabel subTitleLabel;

    public int borderColorGroup;
    public int backgroundColorGroup;

    public List<EventDelegate> onClick;
    public List<EventDelegate> onLongPress;

    protected int mLastChangedFrameId;

    private bool _cancelPress;
    /// <summary>
    /// The cached colors start black, so assigning black before any other color makes no SetColor
    /// call.
    /// </summary>
    private Color _borderColor = Color.black;
    private Color _backgroundColor = Color.black;

    protected UISpriteColorGroupController mSpriteColorGroupController;
    protected UIWidgetDepthGroupController mDepthGroupController;

    public string titleText {
        get { return titleLabel != null ? titleLabel.text : string.Empty; }
        set {
            if (titleLabel) {
                titleLabel.text = value;
            }
        }
    }

    public string subTitleText {
        get { return subTitleLabel != null ? subTitleLabel.text : string.Empty; }
        set {
            if (subTitleLabel) {
                subTitleLabel.text = value;
            }
        }
    }

    public Vector3 extents {
        // Half the widget size, used as the card's half-box in layout; a 200 by 100 widget gives
        // (100, 50, 0).
        get { return new Vector3(widget.width / 2f, widget.height / 2f, 0f); }
    }

    public Color borderColor {
        set {
            // SetColor runs only when the color actually changes, so assigning the same color
            // every frame costs nothing.
            if (_borderColor != value) {
                _borderColor = value;
                mSpriteColorGroupController.SetColor(borderColorGroup, _borderColor);
            }
        }
    }

    public Color backgroundColor {
        set {
            if (_backgroundColor != value) {
                _backgroundColor = value;
                mSpriteColorGroupController.SetColor(backgroundColorGroup, _backgroundColor);
            }
        }
    }

    #region IScrollViewCell Members

    public int orderId { get; set; }

    public int width {
        get { return widget.width; }
        set { widget.width = value; }
    }

    public int height {
        get { return widget.height; }
        set { widget.height = value; }
    }

    /// <summary>
    /// Subclasses extend this to clear their own fields; it runs on spawn and when an info unbinds
    /// from the card.
    /// </summary>
    public virtual void ResetVisuals() {
        titleLabel.text = string.Empty;
        subTitleLabel.text = string.Empty;
    }

    public virtual void UpdateVisuals() { }

    protected virtual void Awake() {
        mSpriteColorGroupController = GetComponent<UISpriteColorGroupController>();

        mDepthGroupController = GetComponent<UIWidgetDepthGroupController>();
    }

    #endregion

    #region Pressed Members

    private bool _isPressed;
    private float _pressStart;
    private float _pressDelta;

    public float scrollStopThreshold = 0.01f;
    Vector2 _dragDistance;

    private int _spawnFrame;

    private void Update() {
        // Alpha stays 1 from the spawn frame through the next one, undoing the 0 set in OnSpawned
        // once the card has had a frame to be placed and filled.
        if (Time.frameCount <= _spawnFrame + 1) {
            widget.alpha = 1f;
        }

        UpdateVisuals();

        if (_isPressed) {
            // _pressDelta is refreshed only here, so a release reads the length measured in the
            // last Update.
            _pressDelta = RealTime.time - _pressStart;
            // Pressed at time 10.0, the check at 10.6 sees 0.6 > 0.5 and fires the long press
            // without waiting for the finger to lift; _isPressed then goes false, so the later
            // real release does nothing.
            if (_pressDelta > _longPressDelay) {
                OnPress(false);
            }
        }
    }

    private void OnPress(bool isDown) {
        if (UICamera.currentTouch != null && UICamera.currentTouch.pressed != null) {
            this.LogD("Current Touch Pressed: " + UICamera.currentTouch.pressed.name);
        }

        this.LogD("UnitCardCellBase.OnPress - " + gameObject.name + " isDown: " + isDown);

        // A tap on a list that is still coasting (momentum at least scrollStopThreshold) only
        // stops the list: momentum is zeroed and the press is cancelled instead of clicking.
        if (isDown && !_cancelPress && !_scrollView.isDragging && !_scrollView.isScrolling) {
            if (_scrollView.currentMomentum.magnitude >= scrollStopThreshold) {
                _scrollView.currentMomentum = Vector3.zero;
                _cancelPress = true;
            }
        }

        // A cancel, from momentum or from OnDragStart, swallows this press event, drops any held
        // press and clears the NGUI selection.
        if (_cancelPress) {
            _isPressed = false;
            _cancelPress = false;

            _pressStart = float.MinValue;

            UICamera.selectedObject = null;
            return;
        }

        if (isDown) {
            _isPressed = true;
            _pressStart = RealTime.time;
        } else {
            if (_isPressed) {
                // A release at exactly the delay misses Update's strict check but lands here as a
                // long press.
                if (_pressDelta < _longPressDelay) {
                    // Callbacks fire only for a single touch, so multi-finger gestures over a card
                    // do nothing, though the selection is still cleared.
                    if (EasyTouch.GetTouchCount() <= 1) {
                        EventDelegate.Execute(onClick);
                    }
                    UICamera.selectedObject = null;
                } else {
                    if (EasyTouch.GetTouchCount() <= 1) {
                        EventDelegate.Execute(onLongPress);
                    }
                    UICamera.selectedObject = null;
                }
                _isPressed = false;
                _pressStart = 0f;
            }
        }
    }

    protected virtual void OnDragStart() {
        // A drag that begins on the card marks the press as cancelled, so the release that ends
        // the drag fires no click.
        _cancelPress = true;
    }

    private UnitCardCellPooledScrollView _scrollView;

    #endregion

    #region IPannelCell Members

    public virtual void OnSpawned() {
        _scrollView = NGUITools.FindInParents<UnitCardCellPooledScrollView>(transform);
        if (!_scrollView) {
            _scrollView = NGUITools.FindInParents<UnitCardCellPooledScrollView>(transform);
        }

        // Recorded for the alpha check in Update.
        _spawnFrame = Time.frameCount;

        widget.alpha = 0;

        ResetVisuals();
    }

    public virtual void OnDespawned() {
        transform.localPosition = Vector3.zero;
        widget.alpha = 0f;

        // Clearing both lists removes every handler the bound info added.
        onClick.Clear();
        onLongPress.Clear();

        _pressStart = float.MinValue;
        _pressDelta = float.MinValue;

        _isPressed = false;
        _cancelPress = false;
    }
    #endregion
}
