// Stand-in for Spellbook SBUI: SBUITab, a button backed by the UIToggle on its object; tabs sharing a
// toggleGroup are exclusive and a click selects before onClick runs.
using UnityEngine;

namespace Spellbook.Unity.SBUI
{
    [RequireComponent(typeof(UIToggle))]
    public class SBUITab : SBUIButton
    {
        UIToggle mToggle;

        UIToggle toggle
        {
            get
            {
                if (mToggle == null)
                {
                    mToggle = GetComponent<UIToggle>();
                    if (mToggle == null) mToggle = gameObject.AddComponent<UIToggle>();
                }
                return mToggle;
            }
        }

        public bool isSelected
        {
            get { return toggle.value; }
            set { toggle.value = value; }
        }

        public int toggleGroup
        {
            get { return toggle.group; }
            set { toggle.group = value; }
        }

        /// <summary>Deselects the tab even inside a group.</summary>
        public void ResetToggle()
        {
            UIToggle t = toggle;
            bool canBeNone = t.optionCanBeNone;
            t.optionCanBeNone = true;
            t.value = false;
            t.optionCanBeNone = canBeNone;
            SetState(isEnabled ? SBUIButtonComponent.State.Normal : SBUIButtonComponent.State.Disabled);
        }

        /// <summary>The selected tab shows its Pressed state.</summary>
        protected override void OnInit()
        {
            base.OnInit();
            EventDelegate.Add(toggle.onChange, OnToggleChange);
        }

        void OnToggleChange()
        {
            if (isEnabled) SetState(toggle.value ? SBUIButtonComponent.State.Pressed : SBUIButtonComponent.State.Normal);
        }

        protected override void OnPress(bool isPressed)
        {
            base.OnPress(isPressed);
            if (!isPressed && isEnabled && toggle.value) SetState(SBUIButtonComponent.State.Pressed);
        }

        /// <summary>The click selects, then onClick runs with UIToggle.current set to this tab's toggle.</summary>
        protected override void OnClick()
        {
            if (isEnabled) toggle.ApplyClick();
            UIToggle previous = UIToggle.current;
            UIToggle.current = toggle;
            base.OnClick();
            UIToggle.current = previous;
        }
    }
}
