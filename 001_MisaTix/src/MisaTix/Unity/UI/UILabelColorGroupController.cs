/*
 * Recolours labels by group. UILabelColorGroup exposes its label's colour, and the controller's
 * SetColor records the group id and colour and sets updateGroup, a flag from the generic base
 * class that leads to ApplyChange being called with that group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UILabel))]
    public class UILabelColorGroup: UIWidgetPropertyGroup<UILabel>
    {
        public Color color
        {
            get { return target.color; }
            set { target.color = value; }
        }
    }

    public class UILabelColorGroupController : UIWidgetPropertyGroupController<UILabelColorGroup, UILabel>
    {
        public Color color;

        public void SetColor(int group, Color c)
        {
            groupId = group;
            color = c;
            updateGroup = true;
        }

        /// <summary>
        /// Gives every label in the group the same colour.
        /// </summary>
        protected override void ApplyChange(IEnumerable<UILabelColorGroup> group)
        {
            foreach (var item in group)
            {
                item.color = color;
            }
        }

    }
}
