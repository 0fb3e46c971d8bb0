/*
 * Keeps a UIWidget's depth at a fixed offset from a shared base, keyed by an integer groupId.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UIWidget))]
    public class UIWidgetDepthGroup : MonoBehaviour
    {
        public int groupId;

        public int offsetFromBase;

        private UIWidget _widget;

        public void Rebase(int newBase)
        {
            // Resolved lazily because controllers also rebase inactive children whose Awake has
            // not run.
            if (!_widget)
                _widget = GetComponent<UIWidget>();

            _widget.depth = newBase + offsetFromBase;
        }

        private void Awake()
        {
            if (!_widget)
                _widget = GetComponent<UIWidget>();
        }
    }
}
