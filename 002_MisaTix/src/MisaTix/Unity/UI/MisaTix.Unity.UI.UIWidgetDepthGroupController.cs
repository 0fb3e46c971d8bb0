/*
 * Sets its own UIWidget, if it has one, to baseDepth and rebases each matching UIWidgetDepthGroup
 * underneath, inactive ones included. This runs on every enable.
 */
using System.Linq;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class UIWidgetDepthGroupController : MonoBehaviour
    {
        public int groupId;

        public int baseDepth;

        [ContextMenu("Set To Base")]
        public void SetToBase()
        {
            var widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.depth = baseDepth;    
            }
            // The search includes this GameObject, so a matching UIWidgetDepthGroup here overrides
            // the depth set just above with base plus its offset.
            var panels = GetComponentsInChildren<UIWidgetDepthGroup>(true).Where(c => c.groupId == groupId);
            foreach (var panel in panels)
            {
                panel.Rebase(baseDepth);
            }
        }

        private void OnEnable()
        {
            SetToBase();
        }
    }
}
