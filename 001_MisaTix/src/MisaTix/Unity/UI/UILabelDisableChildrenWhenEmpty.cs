/*
 * Hides all child objects of a label while its text is null or empty and shows them once it has
 * text. It checks every frame but only calls NGUI when the state flips. OnEnable always
 * reactivates the children first, so the next Update hides them again if the label is empty.
 */
using System;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UILabel))]
    public class UILabelDisableChildrenWhenEmpty : MonoBehaviour {
        UILabel _label;

        /// <summary>
        /// Records the last state applied, so SetActiveChildren is not called every frame.
        /// </summary>
        bool _childrenAreActive;

        void OnEnable()
        {
            if (!_label) { _label = GetComponent<UILabel>(); }

            NGUITools.SetActiveChildren(gameObject, true);
            _childrenAreActive = true;
        }

        void Update()
        {
            if (String.IsNullOrEmpty(_label.text) && _childrenAreActive)
            {
                NGUITools.SetActiveChildren(gameObject, false);
                _childrenAreActive = false;
            }
            else if (!String.IsNullOrEmpty(_label.text) && !_childrenAreActive)
            {
                NGUITools.SetActiveChildren(gameObject, true);
                _childrenAreActive = true;
            }
        }
    }
}
