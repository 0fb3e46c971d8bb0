/*
 * Sizes every matching UIWidgetSizeGroup under it from one base size, which it reads from its own
 * UIWidget on each enable.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MisaTix.Unity.UI
{
    public class UIWidgetSizeGroupController : UIWidgetPropertyGroupController<UIWidgetSizeGroup, UIWidget>
    {
        public UIWidget baseWidget;

        public int baseWidth;

        public int baseHeight;

        public bool makePixelPerfect;

        protected override void ApplyChange(IEnumerable<UIWidgetSizeGroup> group)
        {
            if (baseWidget != null)
            {
                // The base size is written back to baseWidget, so editing baseWidth or baseHeight
                // resizes the base widget too.
                baseWidget.width = baseWidth;
                baseWidget.height = baseHeight;
                if (makePixelPerfect)
                    baseWidget.MakePixelPerfect();
            }
            foreach (var c in group)
            {
                c.UpdateSize(baseWidth, baseHeight);
                // MakePixelPerfect runs after the new size is applied, so its adjustment has the
                // last word.
                if (makePixelPerfect)
                    c.target.MakePixelPerfect();
            }

        }

        protected override void OnEnable()
        {
            // Replaces any baseWidget set in the Inspector. It captures the size before
            // base.OnEnable rescans the group.
            baseWidget = GetComponent<UIWidget>();
            if (baseWidget != null)
            {
                baseWidth = baseWidget.width;
                baseHeight = baseWidget.height;
            }
            base.OnEnable();
        }
    }
}
