/*
 * Moves and reorders the event log panel in response to presses on it and to dialog events. A
 * press closes all dialogs, turns off map controls, raises the panel to frontDepth and applies the
 * pressed anchor. A release restores the start depth and the normal anchor and turns map controls
 * back on. A non-fullscreen dialog opening brings the panel forward with the minimized anchor,
 * while a fullscreen dialog or any close applies the normal anchor. Start finds the parent panel
 * and records its depth. OnEnable subscribes through DialogManager.Instance, so the manager must
 * already exist.
 */
using System;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class EventLogTouchHandler : MonoBehaviour {
        /// <summary>
        /// Panel depth used while pressed or while a non-fullscreen dialog is open.
        /// </summary>
        public int frontDepth = 20;

        public AnchorDefinition pressedAnchorDef, normalAnchorDef, minimizedAnchorDef;
     
        UIPanel _panel;
        /// <summary>
        /// Last anchor applied by Start or a dialog event; press handling does not update it.
        /// </summary>
        AnchorDefinition _currentTopAnchor;
        int _startDepth;

        void OnPress(bool isDown) {
            Debug.Log("EventLogTouchHandler.OnPress: " + isDown);
            if (isDown) {
                DialogManager.CloseAllDialogs();

                if (null != MisaTix.Unity.Map.SectorMap.Instance)
                { MisaTix.Unity.Map.SectorMap.Instance.controller.mapControlEventsEnabled = false; }

                _panel.depth = frontDepth;
                if (_currentTopAnchor != pressedAnchorDef) {
                    pressedAnchorDef.SetVertical(_panel.topAnchor);
                }
            } else {
                _panel.depth = _startDepth;
                normalAnchorDef.SetVertical(_panel.topAnchor);

                if (null != MisaTix.Unity.Map.SectorMap.Instance)
                { MisaTix.Unity.Map.SectorMap.Instance.controller.mapControlEventsEnabled = true; }
            }
        }

        /// <summary>
        /// A Close event restores the start depth and normal anchor even if other dialogs remain
        /// open.
        /// </summary>
        void DialogManager_onDialogEvent(object sender, DialogEventArgs e)
        {
            switch (e.type)
            {
                case DialogEventArgs.DialogEventType.Open:
                    if (!e.dialog.isFullScreen) {
                        _panel.depth = frontDepth;

                        minimizedAnchorDef.SetVertical(_panel.topAnchor);
                        _currentTopAnchor = minimizedAnchorDef;
                    } else {
                        normalAnchorDef.SetVertical(_panel.topAnchor);
                        _currentTopAnchor = normalAnchorDef;
                    }
                    break;
                case DialogEventArgs.DialogEventType.Close:
                    _panel.depth = _startDepth;
                    normalAnchorDef.SetVertical(_panel.topAnchor);
                    _currentTopAnchor = normalAnchorDef;
                    break;
            }
        }

        //
        // ********* MonoBehaivour *********
        //

        void Start () {
            _panel = NGUITools.FindInParents<UIPanel>(gameObject);
            _startDepth = _panel.depth;

            normalAnchorDef.SetVertical(_panel.topAnchor);
            _currentTopAnchor = normalAnchorDef;
        }

        void OnEnable () {
            DialogManager.Instance.onDialogEvent -= DialogManager_onDialogEvent;
            DialogManager.Instance.onDialogEvent += DialogManager_onDialogEvent;
        }

        void OnDisable()
        {
            if (DialogManager.Instance != null)
            { DialogManager.Instance.onDialogEvent -= DialogManager_onDialogEvent; }

            // Unity's bool conversion treats a destroyed panel as false, so the depth is only
            // restored while the panel still exists.
            if (_panel)
            { _panel.depth = _startDepth; }
        }

        [System.Serializable]
        public class AnchorDefinition {
            public bool relativeOffsetFromTarget;
            public bool absoluteOffsetFromTarget;
            public UIRect.AnchorPoint anchor;

            /// <summary>
            /// Writes the stored relative and absolute offsets into the given anchor point, each
            /// optionally scaled by the target's local y scale. Example: relative 0.5 with
            /// relativeOffsetFromTarget and a target scale y of 2 sets a relative value of 1.0.
            /// </summary>
            public void SetVertical(UIRect.AnchorPoint to) {
                float relative = (relativeOffsetFromTarget)
                    ? anchor.relative * anchor.target.localScale.y
                    : anchor.relative;

                float absolute = (absoluteOffsetFromTarget)
                    ? anchor.absolute * anchor.target.localScale.y
                    : anchor.absolute;

                to.Set(relative, absolute);
            }
        }

        /*********** CLICKS IN ANCHOR REGION ***********/
        public void OnPressDown()
        {
            // Lets button event delegates in the anchor region drive the same press handling as a
            // direct NGUI press.
            OnPress(true);
        }

        public void OnPressRelease()
        {
            OnPress(false);
        }

    }
}
