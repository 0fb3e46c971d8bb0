/*
 * Keeps a UIPanel's depth at a fixed distance from a movable base: Rebase sets depth to base plus
 * offsetFromBase, so base 10 with offset 2 gives 12.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UIPanel))]
    public class UIPanelDepthGroup : MonoBehaviour
    {
        public string group;

        public int offsetFromBase;

        private UIPanel _panel;

        public void Rebase(int newBase)
        {
            // Fetched lazily as well, because a controller may rebase an inactive panel whose
            // Awake has not run yet.
            if (!_panel)
                _panel = GetComponent<UIPanel>();

            _panel.depth = newBase + offsetFromBase;
        }

        private void Awake()
        {
            _panel = GetComponent<UIPanel>();
        }
    }
}
