// Stand-in for Spellbook SBUI: SBUIButton, a button that restyles its components per state, runs onClick on a click
// and onLongPress when held past longPressTime (which then swallows the click).
using System.Collections.Generic;
using UnityEngine;

namespace Spellbook.Unity.SBUI
{
    public class SBUIButton : MonoBehaviour
    {
        /// <summary>The button whose onClick or onLongPress is running.</summary>
        public static SBUIButton current;

        public List<EventDelegate> onClick = new List<EventDelegate>();
        public List<EventDelegate> onLongPress = new List<EventDelegate>();
        public SBUIButtonComponent[] components = new SBUIButtonComponent[0];

        /// <summary>Seconds a press must last to count as a long press (when onLongPress has callbacks).</summary>
        public float longPressTime = 1f;

        [SerializeField] bool mEnabled = true;
        SBUIButtonComponent.State mState = SBUIButtonComponent.State.Normal;
        bool mInitialized;
        bool mPressed;
        bool mHovered;
        bool mPressCancelled;
        bool mLongPressFired;
        float mPressStart;

        /// <summary>A disabled button shows its Disabled state and ignores presses and clicks.</summary>
        public bool isEnabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value && mInitialized) return;
                mEnabled = value;
                SetState(value ? (mHovered ? SBUIButtonComponent.State.Hover : SBUIButtonComponent.State.Normal) : SBUIButtonComponent.State.Disabled);
            }
        }

        void Awake()
        {
            Init();
        }

        void Init()
        {
            if (mInitialized) return;
            mInitialized = true;
            OnInit();
        }

        /// <summary>Runs once, before the first event reaches the button; the base shows the starting state.</summary>
        protected virtual void OnInit()
        {
            SetState(mEnabled ? SBUIButtonComponent.State.Normal : SBUIButtonComponent.State.Disabled);
        }

        /// <summary>Restyles every component for the state; the Disabled state disables the button, any other enables it.</summary>
        public void SetState(SBUIButtonComponent.State state)
        {
            Init();
            mState = state;
            mEnabled = state != SBUIButtonComponent.State.Disabled;
            if (components == null) return;
            for (int i = 0; i < components.Length; ++i)
                if (components[i] != null) components[i].Apply(state);
        }

        /// <summary>The component whose target object has that name.</summary>
        public SBUIButtonComponent GetButtonComponentForObject(string objectName)
        {
            if (components == null) return null;
            for (int i = 0; i < components.Length; ++i)
                if (components[i] != null && components[i].target != null && components[i].target.name == objectName) return components[i];
            return null;
        }

        /// <summary>The current press ends without a click or long press.</summary>
        public void CancelPress()
        {
            if (!mPressed) return;
            mPressCancelled = true;
            SetState(mEnabled ? SBUIButtonComponent.State.Normal : SBUIButtonComponent.State.Disabled);
        }

        protected virtual void OnPress(bool isPressed)
        {
            Init();
            if (!mEnabled)
            {
                // A disabled button takes no click: none reaches its object (its toggle included).
                if (isPressed && UICamera.currentTouch != null) UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
                return;
            }
            if (isPressed)
            {
                mPressed = true;
                mPressCancelled = false;
                mLongPressFired = false;
                mPressStart = RealTime.time;
                SetState(SBUIButtonComponent.State.Pressed);
            }
            else
            {
                mPressed = false;
                SetState(mHovered ? SBUIButtonComponent.State.Hover : SBUIButtonComponent.State.Normal);
            }
        }

        protected virtual void OnClick()
        {
            Init();
            if (!mEnabled || mPressCancelled || mLongPressFired) return;
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }

        protected virtual void OnHover(bool isOver)
        {
            Init();
            mHovered = isOver;
            if (!mEnabled || mPressed) return;
            SetState(isOver ? SBUIButtonComponent.State.Hover : SBUIButtonComponent.State.Normal);
        }

        /// <summary>A press held past longPressTime runs onLongPress once.</summary>
        protected virtual void Update()
        {
            if (!mPressed || mPressCancelled || mLongPressFired || !mEnabled) return;
            if (RealTime.time - mPressStart < longPressTime || !EventDelegate.IsValid(onLongPress)) return;
            mLongPressFired = true;
            current = this;
            EventDelegate.Execute(onLongPress);
            current = null;
        }
    }
}
