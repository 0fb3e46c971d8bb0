/*
 * Recolors every color-group member under this object whose groupId matches, either at once or as
 * a tween. Each SetColor call points the controller at a group, rescans the children and applies
 * the color straight away.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MisaTix.Unity.UI
{
    public class UISpriteColorGroupController : UIWidgetPropertyGroupController<UIWidgetPropertyGroup<UISprite>, UISprite>
    {
        public Color color;
        private float _duration;

        public void SetColor(int group, Color c)
        {
            groupId = group;
            color = c;
            _duration = 0f;
            UpdateGroupNow();
        }

        public void SetColor(int group, float duration, Color toColor)
        {
            groupId = group;
            color = toColor;
            _duration = duration;
            UpdateGroupNow();
        }

        protected override void ApplyChange(IEnumerable<UIWidgetPropertyGroup<UISprite>> group)
        {
            foreach (var c in group)
            {
                // A duration of zero or less assigns the color directly. Otherwise TweenColor
                // animates each member's GameObject from its current color over that many seconds.
                if (_duration <= 0f)
                {
                    c.target.color = color;
                }
                else
                {
                    TweenColor.Begin(c.gameObject, _duration, color);
                }
            }
        }
    }
}
