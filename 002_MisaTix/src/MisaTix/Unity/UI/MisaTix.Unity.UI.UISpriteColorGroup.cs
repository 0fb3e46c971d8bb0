/*
 * Marks a UISprite as a member of a color group and exposes its color, read and written through
 * the lazily resolved target.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UISprite))]
    public class UISpriteColorGroup : UIWidgetPropertyGroup<UISprite>
    {
        public Color color
        {
            get
            {
                return target.color;
            }

            set
            {
                target.color = value;
            }
        }
    }
}
