/*
 * Hides this label's child objects while its text is null or empty and shows them once it has
 * text, checking every frame. Enabling always reactivates the children first. Update switches them
 * only when the state differs, so SetActiveChildren is not called every frame.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UILabel))]
    public class UILabelDisableChildrenWhenEmpty : MonoBehaviour 
    {
        UILabel _label;
        bool _childrenAreActive;

        private void OnEnable()
        {
            // The label is fetched on first enable; RequireComponent ensures it is present.
            if (!_label)
            {
                _label = this.GetComponent<UILabel>();
            }

            NGUITools.SetActiveChildren(gameObject, true);
            _childrenAreActive = true;
        }

        private void Update()
        {
            if (string.IsNullOrEmpty(_label.text) && _childrenAreActive)
            {
                NGUITools.SetActiveChildren(gameObject, false);
                _childrenAreActive = false;
            }
            else if (!string.IsNullOrEmpty(_label.text) && !_childrenAreActive)
            {
                NGUITools.SetActiveChildren(gameObject, true);
                _childrenAreActive = true;
            }
        }

    }
}
