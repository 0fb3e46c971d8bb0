/*
 * Makes a button that acts either as a plain click button or as a toggle, using a required
 * UIToggle alongside the SBUIButton state visuals. Show sets the label, icon and mode;
 * InitializeToggleState, SetToggleState and SetHandleToggleChange wire the toggle behaviour, and
 * Hide and OnDisable clear the callbacks. A release over the button flips the toggle, whose
 * onChange reaches OnToggleChanged, which sets the pressed or normal look and calls the down or up
 * callback. Frame-number guards and a suppression flag keep changes made from code from firing
 * those callbacks.
 */
using System;
using Spellbook.Unity.SBUI;
using UnityEngine;

[RequireComponent(typeof (UIToggle))]
public class ActionOverlayDialogButton : SBUIButton
{
    public UISprite icon;

    public UILabel label;

    UIToggle _toggle;

    /// <summary>
    /// Set only while SetToggleState changes the value, so OnToggleChanged updates the visuals but
    /// skips the down and up callbacks.
    /// </summary>
    bool _supressOnToggleDelegates;

    EventDelegate.Callback _onToggleDown;

    EventDelegate.Callback _onToggleUp;

    /// <summary>
    /// Called every frame from Update while set; the dialog uses it to copy game state into the
    /// toggle.
    /// </summary>
    Action<ActionOverlayDialogButton> _handleToggleChange;

    /// <summary>
    /// Frame of the last handled toggle change. A second change in the same frame is ignored, and
    /// OnPress will not flip the toggle again in that frame.
    /// </summary>
    int _lastFrameToggleChanged;

    /// <summary>
    /// The button state component whose target is the icon object, found in OnInit. The icon setter
    /// and SetIconColors assume one exists.
    /// </summary>
    SBUIButtonComponent _iconStateComponent;

    /// <summary>
    /// Frame in which InitializeToggleState ran; toggle changes in that frame fire no callbacks.
    /// </summary>
    int _initFrame;

    public string text
    {
        get
        {
            if (label)
            {
                return label.text;
            }
            else
            {
                return string.Empty;
            }
        }
        set
        {
            if (label)
            {
                label.text = value;
            }
        }
    }

    public string iconSpriteName
    {
        get
        {
            if (icon)
            {
                return icon.spriteName;
            }
            else
            {
                return string.Empty;
            }
        }
        set
        {
            if (icon)
            {
                // Writes the same sprite into all four button states, so the icon does not change
                // when the state does.
                icon.spriteName = value;

                _iconStateComponent.normal.sprite = value;
                _iconStateComponent.pressed.sprite = value;
                _iconStateComponent.hover.sprite = value;
                _iconStateComponent.disabled.sprite = value;
            }
        }
    }

    public bool isSelected
    {
        // Reads false for any non-toggle button, whatever the toggle's value.
        get { return isToggle && _toggle.value; }
        set { if (isToggle) _toggle.value = value; }
    }

    public bool isToggle
    {
        get { return _toggle.enabled; }
        set { _toggle.enabled = value; }
    }

    public int toggleGroup
    {
        get { return _toggle.group; }
        set { _toggle.group = value; }
    }

    void OnToggleChanged()
    {
        //-- Prevents a callback from being triggered twice if we're manually setting
        //-- the toggle state or if we're initializing the state of the toggle
        if (_lastFrameToggleChanged == Time.frameCount || _initFrame == Time.frameCount) return;

        // UIToggle.current is the toggle raising onChange. Turning this toggle on counts as down;
        // anything else, including turning it off, counts as up.
        if (UIToggle.current != null && UIToggle.current == _toggle && UIToggle.current.value)
        {
            SetState(SBUIButtonComponent.State.Pressed);

            // The suppressed path returns before the frame is recorded.
            if (_supressOnToggleDelegates)
                return;

            if (_onToggleDown != null)
                _onToggleDown();
        }
        else
        {
            SetState(SBUIButtonComponent.State.Normal);

            if (_supressOnToggleDelegates)
                return;

            if (_onToggleUp != null)
                _onToggleUp();
        }

        _lastFrameToggleChanged = Time.frameCount;
    }

    public ActionOverlayDialogButton SetIconColors(Color normal, Color pressed, Color hover, Color disabled)
    {
        _iconStateComponent.normal.color = normal;
        _iconStateComponent.pressed.color = pressed;
        _iconStateComponent.hover.color = hover;
        _iconStateComponent.disabled.color = disabled;

        return this;
    }

    public ActionOverlayDialogButton SetHandleToggleChange(Action<ActionOverlayDialogButton> handleToggleChange)
    {
        _handleToggleChange = handleToggleChange;
        return this;
    }

    public ActionOverlayDialogButton AddOnClickDelegate(EventDelegate.Callback onClickCallback)
    {
        EventDelegate.Add(this.onClick, onClickCallback);
        return this;
    }

    public ActionOverlayDialogButton SetToggleState(bool selected)
    {
        _supressOnToggleDelegates = true;

        _toggle.value = selected;

        if (selected)
        {
            SetState(SBUIButtonComponent.State.Pressed);
        }
        else
        {
            SetState(SBUIButtonComponent.State.Normal);
        }

        _supressOnToggleDelegates = false;

        return this;
    }

    /// <summary>
    /// Does nothing unless the button is a toggle, so Show with toggle true must come first.
    /// Callbacks are cleared before the value is set and attached only afterwards, and the init
    /// frame is recorded, so setting the starting state never runs them.
    /// </summary>
    public ActionOverlayDialogButton InitializeToggleState(int group, bool selected, EventDelegate.Callback onToggleDown, EventDelegate.Callback onToggleUp)
    {
        if (!isToggle)
            return this;

        _onToggleDown = null;
        _onToggleUp = null;

        SetToggleState(selected);

        SetState(selected ? SBUIButtonComponent.State.Pressed : SBUIButtonComponent.State.Normal);

        _toggle.group = group;

        _onToggleDown = onToggleDown;
        _onToggleUp = onToggleUp;

        _initFrame = Time.frameCount;

        return this;
    }

    public ActionOverlayDialogButton Show(string btnLabel, string btnIconName)
    {
        return Show(btnLabel, btnIconName, false);
    }

    public ActionOverlayDialogButton Show(string btnLabel, string btnIconName, bool toggle)
    {
        text = btnLabel;
        iconSpriteName = btnIconName;

        isToggle = toggle;

        NGUITools.SetActive(gameObject, true);
        return this;
    }

    public void Hide()
    {
        _handleToggleChange = null;
        _onToggleUp = null;
        _onToggleDown = null;

        onClick.Clear();

        NGUITools.SetActive(gameObject, false);
    }

    protected override void OnInit()
    {
        base.OnInit();

        _toggle = GetComponent<UIToggle>();
        _toggle.optionCanBeNone = true; //-- This allows the button to become deselected when a toggle group is set

        // OnToggleChanged receives every change of the toggle value, whether it comes from a tap
        // or from code.
        EventDelegate.Add(_toggle.onChange, OnToggleChanged);

        GameObject go = this.icon.gameObject;

        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].target == go)
            {
                _iconStateComponent = components[i];
                break;
            }
        }
    }

    protected override void OnPress(bool isPressed)
    {
        //-- toggle buttons handle the press and un-press events themselves
        if (isToggle)
        {
            if (isPressed)
            {
                base.OnPress(true);
            }
            else
            {
                //-- on release over this button, flip the toggle value instead of un-pressing
                if (_toggle.enabled && (_lastFrameToggleChanged != Time.frameCount) && (gameObject == UICamera.currentTouch.current))
                {
                    // Flipping the value raises onChange, which reaches OnToggleChanged. The
                    // release must be on this same object and not in a frame that already changed
                    // the toggle.
                    _toggle.value = !_toggle.value;
                }
                else
                {
                    base.OnPress(false);
                }
            }
        }
        else
        {
            base.OnPress(isPressed);
        }
    }

    protected override void OnClick()
    {
        // Toggle buttons never fire onClick, so click delegates act only for plain buttons.
        if (!isToggle)
            base.OnClick();
    }

    protected override void OnHover(bool isOver)
    {
        //-- ignore hover states when showing touch controls or when this button is a toggled and active
        if (UICamera.currentScheme == UICamera.ControlScheme.Touch || (isToggle && isSelected))
            return;

        base.OnHover(isOver);
    }

    /// <summary>
    /// Unity calls this when Hide deactivates the object. A hidden button therefore loses its
    /// group, toggle mode and callbacks, and its icon tints reset to white.
    /// </summary>
    void OnDisable()
    {
        onClick.Clear();

        _toggle.group = 0;
        _onToggleUp = null;
        _onToggleDown = null;
        _handleToggleChange = null;

        isToggle = false;

        SetIconColors(Color.white, Color.white, Color.white, Color.clear);
    }

    protected override void Update()
    {
        if (_handleToggleChange != null)
        {
            _handleToggleChange(this);
        }
    }
}
