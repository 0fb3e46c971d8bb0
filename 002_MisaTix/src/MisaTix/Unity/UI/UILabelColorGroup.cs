/*
 * Exposes the colour of the group's target label as a property that a group controller can set.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UILabel))]
    public class UILabelColorGroup : UIWidgetPropertyGroup<UILabel> 
    {
        public Color color
        {
            get { return target.color; }
            set { target.color = value; }
        }

    }
}
