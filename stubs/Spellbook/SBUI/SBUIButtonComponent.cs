// Stand-in for Spellbook SBUI: SBUIButtonComponent, how one target object of a button looks in each button state.
using System;
using UnityEngine;

namespace Spellbook.Unity.SBUI
{
    [Serializable]
    public class SBUIButtonComponent
    {
        public enum State
        {
            Normal,
            Hover,
            Pressed,
            Disabled,
        }

        /// <summary>Colour and (optional) sprite name the target's widget takes in one state.</summary>
        [Serializable]
        public class StateSetting
        {
            public Color color = Color.white;
            public string sprite;
        }

        public GameObject target;
        public StateSetting normal = new StateSetting();
        public StateSetting hover = new StateSetting();
        public StateSetting pressed = new StateSetting();
        public StateSetting disabled = new StateSetting { color = Color.grey };

        public StateSetting GetSetting(State state)
        {
            switch (state)
            {
                case State.Hover: return hover;
                case State.Pressed: return pressed;
                case State.Disabled: return disabled;
                default: return normal;
            }
        }

        /// <summary>Gives the target's widget the state's colour and, for a sprite with a sprite name set, that sprite.</summary>
        public void Apply(State state)
        {
            if (target == null) return;
            StateSetting setting = GetSetting(state);
            if (setting == null) return;
            UIWidget widget = target.GetComponent<UIWidget>();
            if (widget == null) return;
            widget.color = setting.color;
            UISprite sprite = widget as UISprite;
            if (sprite != null && !string.IsNullOrEmpty(setting.sprite)) sprite.spriteName = setting.sprite;
        }
    }
}
