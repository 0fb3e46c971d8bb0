/*
 * Recolours labels by group: SetColor stores a group id and colour and raises updateGroup, and
 * ApplyChange writes the stored colour to every member it is given.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class UILabelColorGroupController : UIWidgetPropertyGroupController<UILabelColorGroup, UILabel>
    {
        public Color color;

        public void SetColor(int group, Color c)
        {
            groupId = group;
            color = c;
            updateGroup = true;
        }

        protected override void ApplyChange(IEnumerable<UILabelColorGroup> group)
        {
            foreach (UILabelColorGroup g in group)
            {
                g.color = this.color;
            }
        }
        
    }
}
