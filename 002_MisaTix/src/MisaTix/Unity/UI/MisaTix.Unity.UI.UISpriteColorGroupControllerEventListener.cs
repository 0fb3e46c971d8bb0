/*
 * Drives a UISpriteColorGroupController on the same GameObject from NGUI hover and press messages.
 * It tints one color group with the normal, hover, pressed or disabled color over duration
 * seconds. SetPressed lets code hold the pressed color; while it is held, hover and press input
 * and the reset on disable are all ignored.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class UISpriteColorGroupControllerEventListener : MonoBehaviour
    {
        public Color normal = new Color(1f, 1f, 1f, 1f);
        public Color hover = new Color(1f, 1f, 1f, 1f);
        public Color pressed = new Color(1f, 1f, 1f, 1f);
        public Color selected = new Color(1f, 1f, 1f, 1f);
        public Color disabled = new Color(0f, 0f, 0f, 0f);
        public float duration = 0.2f;
        private UISpriteColorGroupController target;
        public int groupId;
        public bool stickySelect;
        private bool _cancelHover;
        private bool _stickPress;
        private bool _isEnabled;

        /// <summary>
        /// Counts as enabled only when this component is enabled and an enabled Collider is
        /// present.
        /// </summary>
        public bool isEnabled
        {
            get
            {
                if (!enabled)
                    return false;

                var collider = GetComponent<Collider>();
                return collider && collider.enabled;
            }
            set
            {
                // Without a Collider, the setter changes nothing, not even the color.
                var collider = GetComponent<Collider>();
                if (collider != null)
                {
                    collider.enabled = value;
                    if (target != null)
                    {
                        target.SetColor(groupId, duration, value ? normal : disabled);
                    }
                }
            }
        }

        public void SetPressed(bool isPressed, bool holdPressState)
        {
            if (target == null)
                return;
            // Stays set until the next SetPressed call with holdPressState false.
            _stickPress = holdPressState;

            if (isPressed)
            {
                target.SetColor(groupId, duration, pressed);
            }
            else
            {
                target.SetColor(groupId, duration, normal);
            }
        }

        private void OnPress(bool isPressed)
        {
            // Ignores presses that have no current UICamera touch. It also ignores all input while
            // the controller is disabled or the press is held.
            if (!target.enabled || UICamera.currentTouch == null || target == null || _stickPress)
                return;

            if (isPressed)
            {
                target.SetColor(groupId, duration, pressed);
            }
            else
            {
                target.SetColor(groupId, duration, normal);
            }
        }

        private void OnHover(bool isOver)
        {
            if (!target.enabled || _stickPress)
                return;

            target.SetColor(groupId, duration, isOver ? hover : normal);
        }

        private void OnEnable()
        {
            if (!target)
                target = GetComponent<UISpriteColorGroupController>();

            // Without a controller, the listener turns itself off.
            if (!target)
                enabled = false;
        }

        private void OnDisable()
        {
            if (target != null && !_stickPress)
            {
                // Uses the instant overload, so the group is back to its normal color as soon as
                // the listener is disabled.
                target.SetColor(groupId, normal);
            }
        }
    }
}
