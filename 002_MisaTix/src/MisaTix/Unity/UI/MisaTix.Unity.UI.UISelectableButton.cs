/*
 * A selectable NGUI button that swaps a sprite and a label color across five states and runs
 * onSelected or onDeSelected when its selection changes. NGUI input messages and the public
 * Select, DeSelect, Enable and Disable calls all end in the state property. That property's setter
 * calls UpdateState with callbacks on, while SetState applies a state silently. When a UIToggle is
 * present, Select and DeSelect go through it and its onChange drives the state. _isSelected
 * outlasts the passing Hover and Pressed looks and decides whether a click selects or deselects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UIWidget))]
    public class UISelectableButton : MonoBehaviour
    {
        public enum ButtonState
        {
            Normal,
            Pressed,
            Hover,
            Selected,
            Disabled
        }

        public UIWidget buttonLabel;

        public UIToggle toggle;

        public Color fontColorNormal;

        public Color fontColorPressed;

        public Color fontColorHover;

        public Color fontColorSelected;

        public Color fontColorDisabled;

        public bool toggleSelf;

        [HideInInspector]
        public UISprite target;

        [HideInInspector]
        public string normalSprite;

        [HideInInspector]
        public string pressedSprite;

        [HideInInspector]
        public string hoverSprite;

        [HideInInspector]
        public string selectedSprite;

        [HideInInspector]
        public string disabledSprite;

        [HideInInspector]
        public List<EventDelegate> onSelected;

        [HideInInspector]
        public List<EventDelegate> onDeSelected;

        private ButtonState _state;

        /// <summary>
        /// Remembers selection across the passing states. Only UpdateState changes it: Selected
        /// sets it and Normal clears it.
        /// </summary>
        public bool _isSelected;

        private bool _isDragging;

        private bool _hasChanged;

        public bool isSelected
        {
            get
            {
                return state == ButtonState.Selected;
            }
        }

        public ButtonState state
        {
            get
            {
                return _state;
            }

            set
            {
                // Assigning the current state does nothing, so callbacks never run twice for the
                // same state.
                if (_state == value)
                    return;

                _state = value;
                UpdateState(true);
            }
        }

        public void Select()
        {
            // With a toggle present, the state change comes back through OnToggleChanged instead
            // of being set here.
            if (toggle != null)
                toggle.value = true;
            else
                state = ButtonState.Selected;
        }

        public void DeSelect()
        {
            if (toggle != null)
                toggle.value = false;
            else
                state = ButtonState.Normal;
        }

        public void Enable()
        {
            // Turning the component back on runs OnEnable, which restores the collider and the
            // toggle listener that OnDisable removed when the button was disabled.
            enabled = true;
            state = ButtonState.Normal;
        }

        public void Disable()
        {
            state = ButtonState.Disabled;
        }

        public void OnToggleChanged()
        {
            if (toggle == null)
                return;

            // Reads UIToggle.current, which NGUI sets while running the toggle's onChange list, so
            // this only has meaning when called as that callback.
            state = UIToggle.current.value ? ButtonState.Selected : ButtonState.Normal;
        }

        protected virtual void OnEnable()
        {
            if (toggle == null)
                toggle = GetComponent<UIToggle>();

            if (toggle != null)
            {
                EventDelegate.Add(toggle.onChange, OnToggleChanged);
            }

            // The collider follows the component's enabled state, so a disabled button stops
            // receiving input.
            if (GetComponent<Collider>() != null)
                GetComponent<Collider>().enabled = true;
        }

        protected virtual void OnDisable()
        {
            if (toggle != null)
                EventDelegate.Remove(toggle.onChange, OnToggleChanged);

            if (GetComponent<Collider>() != null)
                GetComponent<Collider>().enabled = false;
        }

        public void SetState(ButtonState initState)
        {
            // Writes the field directly, with no equality check and no onSelected or onDeSelected,
            // which suits initial setup.
            _state = initState;
            UpdateState(false);
        }

        public void UpdateState(bool executeCallbacks)
        {
            switch (_state)
            {
                case ButtonState.Normal:
                    target.spriteName = normalSprite;
                    buttonLabel.color = fontColorNormal;
                    if (executeCallbacks)
                    {
                        // onDeSelected runs only when leaving a real selection, not when Hover or
                        // Pressed falls back to Normal.
                        if (_isSelected && EventDelegate.IsValid(onDeSelected))
                        {
                            EventDelegate.Execute(onDeSelected);
                        }
                    }
                    _isSelected = false;
                    break;
                case ButtonState.Pressed:
                    target.spriteName = pressedSprite;
                    buttonLabel.color = fontColorPressed;
                    break;
                case ButtonState.Hover:
                    target.spriteName = hoverSprite;
                    buttonLabel.color = fontColorHover;
                    break;
                case ButtonState.Selected:
                    target.spriteName = selectedSprite;
                    buttonLabel.color = fontColorSelected;
                    _isSelected = true;
                    if (executeCallbacks)
                    {
                        if (EventDelegate.IsValid(onSelected))
                            EventDelegate.Execute(onSelected);
                    }
                    break;
                case ButtonState.Disabled:
                    target.spriteName = disabledSprite;
                    buttonLabel.color = fontColorDisabled;
                    // Turning the component off triggers OnDisable, which disables the collider
                    // and removes the toggle listener.
                    enabled = false;
                    break;
            }

            // Every state needs target and buttonLabel assigned. Each state ends here so the
            // sprite widget is refitted to its new sprite.
            target.MakePixelPerfect();
        }

        protected void OnHover(bool isOver)
        {
            // Hover is ignored while the button is selected, so the selected look is not
            // overwritten.
            if (state == ButtonState.Disabled || _isSelected)
                return;

            state = isOver ? ButtonState.Hover : ButtonState.Normal;
        }

        protected void OnDrag(Vector2 delta)
        {
            // A drag that starts from Pressed cancels the press. A selected button returns to
            // Selected silently, so onSelected does not run again; an unselected one returns to
            // Normal.
            if (state != ButtonState.Disabled && state == ButtonState.Pressed)
            {
                if (_isSelected)
                    SetState(ButtonState.Selected);
                else
                    state = ButtonState.Normal;
            }

            _isDragging = true;
        }

        protected void OnClick()
        {
            if (state == ButtonState.Disabled)
                return;

            // Without toggleSelf, clicking a selected button cannot deselect it; only DeSelect or
            // a toggle group can.
            if (_isSelected && !toggleSelf)
                return;

            // Example: an unselected button that is pressed and then clicked becomes Selected and
            // runs onSelected. A selected button with toggleSelf becomes Normal and runs
            // onDeSelected, since _isSelected is still true when UpdateState runs.
            state = !_isSelected ? ButtonState.Selected : ButtonState.Normal;
        }

        protected void OnPress(bool isDown)
        {
            if (state == ButtonState.Disabled || (_isSelected && !toggleSelf))
                return;

            // Release does nothing here; the OnClick that follows picks the next state. Without a
            // pressedSprite, the Pressed look is skipped.
            if (isDown && !string.IsNullOrEmpty(pressedSprite))
            {
                state = ButtonState.Pressed;
            }
        }
    }
}
