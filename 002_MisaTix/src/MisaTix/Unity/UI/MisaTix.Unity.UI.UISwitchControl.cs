/*
 * An on/off switch built from NGUI parts: a knob sliding between two positions, a background
 * sprite for each state, and an on label and an off label. Assigning value or calling Set, SetOn
 * or SetOff snaps to the state with no animation and no onChange. A click or Toggle goes through
 * Transition instead, which animates and runs onChange. UpdateSize derives the knob size and both
 * positions from the widget height and the background corners. It runs together with UpdateState
 * on every enable and on SetDirty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(UIWidget))]
    public class UISwitchControl : MonoBehaviour
    {
        [HideInInspector]
        public UISprite switchBackgroundTarget;

        [HideInInspector]
        public UISprite switchTarget;

        [HideInInspector]
        public UILabel onLabel;

        [HideInInspector]
        public UILabel offLabel;

        [HideInInspector]
        public UILabel controlLabel;

        [HideInInspector]
        public int controlLabelPadding;

        /// <summary>
        /// Serialized start value. SetOn and SetOff also write it, so the last snapped state is
        /// what Awake loads.
        /// </summary>
        [HideInInspector]
        public bool initialState;

        [HideInInspector]
        public int switchPadding;

        [HideInInspector]
        public string switchSprite;

        [HideInInspector]
        public string onBackgroundSprite;

        [HideInInspector]
        public string offBackgroundSprite;

        [HideInInspector]
        public float transitionTime = 1f;

        [HideInInspector]
        public List<EventDelegate> onChange;

        /// <summary>
        /// UpdateSize recomputes both positions on each enable, so values typed in the Inspector
        /// are overwritten.
        /// </summary>
        public Vector3 switchPosOn;

        public Vector3 switchPosOff;

        private UIWidget _widget;

        private BoxCollider _boxCollider;

        public bool _value;

        public bool value
        {
            get { return _value; }
            set { Set(value); }
        }

        /// <summary>
        /// Awake does not set this, so it stays false until Enable is called.
        /// </summary>
        public bool isEnabled { get; private set; }

        public void Enable()
        {
            // Turning off the BoxCollider is what blocks clicks. _boxCollider comes from Awake, so
            // Enable and Disable need Awake to have run.
            _boxCollider.enabled = true;
            isEnabled = true;
        }

        public void Disable()
        {
            _boxCollider.enabled = false;
            isEnabled = false;
        }

        public void Set(bool state)
        {
            if (state)
                SetOn();
            else
                SetOff();
        }

        public void SetOff()
        {
            _value = false;
            initialState = _value;
            UpdateState();
        }

        public void SetOn()
        {
            _value = true;
            initialState = _value;
            UpdateState();
        }

        public void SetDirty()
        {
            if (!_widget)
            {
                _widget = GetComponent<UIWidget>();
            }

            UpdateSize();
            UpdateState();
        }

        protected void Awake()
        {
            _widget = GetComponent<UIWidget>();
            _boxCollider = GetComponent<BoxCollider>();
            _value = initialState;
        }

        protected void OnEnable()
        {
            UpdateSize();
            UpdateState();
        }

        private void UpdateState()
        {
            // Does nothing until the knob, the background and both labels are assigned.
            if (switchTarget && switchBackgroundTarget && onLabel && offLabel)
            {
                switchTarget.transform.localPosition = !_value ? switchPosOff : switchPosOn;
                switchBackgroundTarget.spriteName = !_value ? offBackgroundSprite : onBackgroundSprite;

                // Alpha is set alongside enabled because Transition fades the labels through
                // alpha.
                onLabel.alpha = !_value ? 0f : 1f;
                onLabel.enabled = _value;

                offLabel.alpha = !_value ? 1f : 0f;
                offLabel.enabled = !_value;
            }
        }

        private void UpdateSize()
        {
            if (switchTarget && switchBackgroundTarget)
            {
                // Example: widget height 40 and switchPadding 4 give a 32 by 32 knob. The on
                // position is x = 4 + 16 = 20 and the off position is background corner 3's x
                // minus 20, so the knob keeps the padding at either end.
                var switchSize = _widget.height - switchPadding*2;
                switchTarget.height = switchSize;
                switchTarget.width = switchSize;

                var switchCenterOffset = switchPadding + switchSize*0.5f;
                switchPosOn.x = switchCenterOffset;
                switchPosOn.y = 0;

                switchPosOff.x = switchBackgroundTarget.localCorners[3].x - switchCenterOffset;
                switchPosOff.y = 0;

                if (controlLabel != null)
                {
                    // Insets the label's left and right anchors by controlLabelPadding each.
                    controlLabel.leftAnchor.absolute = controlLabelPadding;
                    controlLabel.rightAnchor.absolute = -controlLabelPadding;
                }
            }
        }

        public void Toggle()
        {
            OnClick();
        }

        public virtual void Transition(bool toState)
        {

            // Transitioning to the current value does nothing and runs no onChange.
            if (toState == _value)
                return;

            // _value changes at once, so value reads the new state while the animation is still
            // playing. initialState is left as it was.
            _value = toState;

            UILabel fromLabel = !toState ? onLabel : offLabel;
            UILabel toLabel = !toState ? offLabel : onLabel;
            var toBackground = !toState ? offBackgroundSprite : onBackgroundSprite;

            toLabel.alpha = 0f;
            toLabel.enabled = true;
            // Runs in two halves. The old label fades out over transitionTime / 2; the one-shot
            // onFinished then hides it, swaps the background and fades the new label in over the
            // second half. With transitionTime 1, the swap happens at 0.5 s.
            var tween = TweenAlpha.Begin(fromLabel.gameObject, transitionTime / 2f, 0f);
            EventDelegate.Add(tween.onFinished, () =>
            {
                fromLabel.enabled = false;
                switchBackgroundTarget.spriteName = toBackground;
                TweenAlpha.Begin(toLabel.gameObject, transitionTime / 2f, 1f);
            }, true);
            // The knob slides over the full transitionTime, alongside both fades.
            TweenPosition.Begin(switchTarget.gameObject, transitionTime, !_value ? switchPosOff : switchPosOn);

            // onChange runs right away, before any tween finishes.
            if (EventDelegate.IsValid(onChange))
                EventDelegate.Execute(onChange);
        }

        protected void OnClick()
        {
            Transition(!_value);
        }
    }
}
