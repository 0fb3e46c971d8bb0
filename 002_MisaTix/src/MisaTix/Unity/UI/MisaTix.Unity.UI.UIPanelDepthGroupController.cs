/*
 * Rebases every UIPanelDepthGroup under this object, inactive ones included, whose group string
 * equals this one's. A whole set of panels thus moves in depth while keeping their relative order.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class UIPanelDepthGroupController : MonoBehaviour
    {
        public string group;

        public int baseDepth;

        [ContextMenu("Execute")]
        public void UpdatePanelDepths()
        {
            var panels = GetComponentsInChildren<UIPanelDepthGroup>(true);
            for (var i = 0; i < panels.Length; i++)
            {
                if (!group.Equals(panels[i].group)) continue;
                panels[i].Rebase(baseDepth);
            }
        }

        /// <summary>
        /// Stores the new base first, so later calls without a parameter reuse it.
        /// </summary>
        public void UpdatePanelDepths(int newBase)
        {
            baseDepth = newBase;
            UpdatePanelDepths();
        }
    }
}
