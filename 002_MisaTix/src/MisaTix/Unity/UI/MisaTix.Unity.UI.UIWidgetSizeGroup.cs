/*
 * Member of a size group: UpdateSize copies a controller's base width, base height or both onto
 * this widget, each plus its own offset.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UIWidget))]
    public class UIWidgetSizeGroup : UIWidgetPropertyGroup<UIWidget>
    {
        public enum SizeMatchOptions
        {
            WidthOnly,
            HeightOnly,
            WidthAndHeight
        }

        public SizeMatchOptions match;

        public int widthOffset;

        public int heightOffset;

        /// <summary>
        /// Width and height pass straight through to the target widget and resolve it lazily on
        /// first use.
        /// </summary>
        public int width
        {
            get
            {
                return target.width;
            }

            set
            {
                target.width = value;
            }
        }

        public int height
        {
            get
            {
                return target.height;
            }

            set
            {
                target.height = value;
            }
        }

        /// <summary>
        /// Example: a base of 200 by 50 with widthOffset -10 and heightOffset 4 gives 190 by 54
        /// under WidthAndHeight. Under WidthOnly it gives a width of 190 and leaves the height
        /// untouched.
        /// </summary>
        public void UpdateSize(int baseWidth, int baseHeight)
        {
            switch (match)
            {
                case SizeMatchOptions.WidthOnly:
                    target.width = baseWidth + widthOffset;
                    break;
                case SizeMatchOptions.HeightOnly:
                    target.height = baseHeight + heightOffset;
                    break;
                case SizeMatchOptions.WidthAndHeight:
                    target.width = baseWidth + widthOffset;
                    target.height = baseHeight + heightOffset;
                    break;
            }
        }
    }
}
