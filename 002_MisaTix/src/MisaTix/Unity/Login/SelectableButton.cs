/*
 * Turns an NGUI toggle into a button with five visual states. Toggle changes set Selected or
 * Normal. Hovering switches between Hover and Normal unless the button is selected or disabled.
 * Enabling or disabling the component sets Normal or Disabled. A state change marks the button
 * dirty, and Update then applies that state's sprite name to the target sprite and its font color
 * to the label. Handlers in onSelected run whenever the toggle turns on.
 */
using UnityEngine;

namespace MisaTix.Unity.Login
{
[RequireComponent(typeof(UIWidget), typeof(UIToggle))]
public class SelectableButton : MonoBehaviour
{
    public UILabel buttonLabel;
    public Color fontColorNormal;
    public Color fontColorPressed;
    public Color fontColorHover;
    public Color fontColorSelected;
    public Color fontColorDisabled;

    /// <summary>
    /// Copy of the current state, updated by the state setter, for viewing in the inspector.
    /// </summary>
    public ButtonState stateEcho;

    [HideInInspector] public UISprite target;
    [HideInInspector] public string normalSprite;
    [HideInInspector] public string pressedSprite;
    [HideInInspector] public string hoverSprite;
    [HideInInspector] public string selectedSprite;
    [HideInInspector] public string disabledSprite;
    /// <summary>
    /// Executed by OnToggleChanged each time the toggle turns on.
    /// </summary>
    [HideInInspector] public System.Collections.Generic.List<EventDelegate> onSelected;
    [HideInInspector] public System.Collections.Generic.List<EventDelegate> onDeSelected;
    
    public enum ButtonState
    {
        Normal = 0,
        Pressed = 1,
        Hover = 2,
        Selected = 3,
        Disabled = 4,
    }
    
    public ButtonState state
    {
        get
        {
            return _state;
        }
        // Assigning the same state does nothing, so repeated hover events do not mark the button
        // dirty.
        set
        {
            if (_state != value)
            {
                _state = value;
                stateEcho = state;
                _hasChanged = true;
            }
        }
    }

    private ButtonState _state;
    private bool _hasChanged;
    private UIWidget _widget;
    private UIToggle _toggle;

    public void SetToggleTrue()
    {
        _toggle.value = true;
    }

    public void SetToggleFalse()
    {
        _toggle.value = false;
    }

    /// <summary>
    /// Hooked to the toggle's onChange in Start. NGUI sets UIToggle.current to the toggle whose
    /// value changed.
    /// </summary>
    public void OnToggleChanged()
    {
        state = UIToggle.current.value ? ButtonState.Selected : ButtonState.Normal;
        if (state == ButtonState.Selected && EventDelegate.IsValid(onSelected))
        {
            EventDelegate.Execute(onSelected);
        }

    }
    
    protected void OnHover(bool isOver)
    {
        // Selected and Disabled take priority over hover, so moving the pointer over a selected
        // button keeps its selected look.
        if (state != ButtonState.Disabled && state != ButtonState.Selected)
        {
            state = isOver ? ButtonState.Hover : ButtonState.Normal;
        }
    }

    protected void OnPress(bool isDown)
    {
        if (state == ButtonState.Disabled)
        {
            return;
        }
        
        if (state == ButtonState.Selected)
        {
            return;
        }
    }

    protected void UpdateLabelColor(UILabel label)
    {
        if (label == null)
        {
           return; 
        }

        // Each of the five states picks its own color. The default branch leaves the color
        // unchanged only for values outside the enum.
        switch (state)
        {
            case ButtonState.Normal:
                label.color = fontColorNormal;
                break;
            case ButtonState.Hover:
                label.color = fontColorHover;
                break;
            case ButtonState.Pressed:
                label.color = fontColorPressed;
                break;
            case ButtonState.Selected:
                label.color = fontColorSelected;
                break;
            case ButtonState.Disabled:
                label.color = fontColorDisabled;
                break;
            default:
                break;
        }
        label.MakePixelPerfect();
    }

    protected void UpdateSpriteColor(UISprite sprite)
    {
        if (sprite == null)
        {
            return;
        }

        // Only the sprite name is swapped per state; no tint is applied.
        switch (state)
        {
            case ButtonState.Normal:
                sprite.spriteName = normalSprite;
                break;
            case ButtonState.Hover:
                sprite.spriteName = hoverSprite;
                break;
            case ButtonState.Pressed:
                sprite.spriteName = pressedSprite;
                break;
            case ButtonState.Selected:
                sprite.spriteName = selectedSprite;
                break;
            case ButtonState.Disabled:
                sprite.spriteName = disabledSprite;
                break;
            default:
                break;
        }
        sprite.MakePixelPerfect();
    }

    protected virtual void UpdateButton()
    {
        UpdateSpriteColor(target);
        UpdateLabelColor(buttonLabel);
    }

    void Awake()
    {
        _toggle = GetComponent<UIToggle>();
        // Set this so that a selected toggle can be deselected
        _toggle.optionCanBeNone = true;
    }

    void Start()
    {
        EventDelegate.Add(_toggle.onChange, OnToggleChanged);
    }

    void OnEnable()
    {
        // Each enable starts from Normal and turns the collider back on so the button takes input
        // again.
        state = ButtonState.Normal;
        if (GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = true;
        }

        UpdateButton();
    }

    void OnDisable()
    {
        // Update does not run on a disabled component, so the disabled look is applied directly
        // here before the toggle is cleared.
        state = ButtonState.Disabled;
        if (GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = false;
        }
        UpdateButton();
        _toggle.value = false;
    }

    void Update()
    {
        if (_hasChanged)
        {
            UpdateButton();
        }
    }
}

}
