/*
 * Moves an NGUI panel's top anchor and depth in response to presses and to DialogManager open and
 * close events. A press brings the panel to frontDepth, closes all dialogs and blocks sector map
 * control. A release restores the starting depth, the normal anchor and map control. When a dialog
 * that is not full screen opens, the panel comes to the front with the minimized anchor; a
 * full-screen one leaves the depth and uses the normal anchor, and any close restores both. Start
 * has to run before any of these, since it finds the panel and records its starting depth.
 */
using System;
using MisaTix.Unity.Map;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class EventLogTouchHandler : MonoBehaviour
    {
        /// <summary>
        /// Holds an anchor whose relative and absolute offsets are copied onto another anchor
        /// point, each optionally multiplied by the source target's vertical scale.
        /// </summary>
        [Serializable]
        public class AnchorDefinition
        {
            // ref: http://www.tasharen.com/forum/index.php?.topic=6934.0
	        // if true, the relative offset is scaled by the new target's scale
            public bool relativeOffsetFromTarget;
	        // if true, the absolute offset is scaled by the new target's scale
            public bool absoluteOffsetFromTarget; 
            public UIRect.AnchorPoint anchor;

            public void SetVertical(UIRect.AnchorPoint to)
            {
                // Example: relative 0.5 with a target y scale of 2 gives 1.0 when the flag is set,
                // and stays 0.5 when it is not. anchor.target must be set whenever either flag is
                // true.
                float relative = relativeOffsetFromTarget ? anchor.relative * anchor.target.localScale.y : anchor.relative;
                float absolute = absoluteOffsetFromTarget ? anchor.absolute * anchor.target.localScale.y : anchor.absolute;
                to.Set(relative, absolute);
            }
        }
        /// <summary>
        /// Depth the panel takes while pressed or while a dialog that is not full screen is open.
        /// </summary>
        public int frontDepth;
        public AnchorDefinition pressedAnchorDef;
        public AnchorDefinition normalAnchorDef;
        public AnchorDefinition minimizedAnchorDef;

        private UIPanel _panel;
        /// <summary>
        /// Records which definition was last applied; Start and the dialog handler set it.
        /// </summary>
        AnchorDefinition _currentTopAnchor;
        int _startDepth;

        public void OnPressDown()
        {
            OnPress(true);
        }

        public void OnPressRelease()
        {
            OnPress(false);
        }

        private void OnPress(bool isDown)
        {
            Debug.Log("EventLogTouchHandler.OnPress: " + isDown.ToString());
            if (isDown)
            {
                DialogManager.CloseAllDialogs();
                if (null != SectorMap.Instance)
                {
                    SectorMap.Instance.controller.mapControlEventsEnabled = false;
                }
                _panel.depth = frontDepth;
                // The pressed anchor is applied unless _currentTopAnchor already refers to that
                // same definition object.
                if (_currentTopAnchor != pressedAnchorDef)
                {
                    pressedAnchorDef.SetVertical(_panel.topAnchor);
                }
            }
            else
            {
                _panel.depth = _startDepth;
                normalAnchorDef.SetVertical(_panel.topAnchor);
                if( null != SectorMap.Instance)
                {
                    SectorMap.Instance.controller.mapControlEventsEnabled = true;
                }
            }
        }

        private void DialogManager_onDialogEvent(object sender, DialogEventArgs e)
        {
            switch (e.type)
            {
                case DialogEventArgs.DialogEventType.Open:
                    // if the dialog being opened is NOT full screen, we should minimize the event log
                    if (!e.dialog.isFullScreen)
                    {
                        _panel.depth = frontDepth;
                        minimizedAnchorDef.SetVertical(_panel.topAnchor);
                        _currentTopAnchor = minimizedAnchorDef;
                    }
                    else
                    {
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

        /// <summary>
        /// Searches this object and its parents for the panel; without one, the following lines
        /// throw.
        /// </summary>
        private void Start()
        {
            _panel = NGUITools.FindInParents<UIPanel>(gameObject);
            _startDepth = _panel.depth;
            normalAnchorDef.SetVertical(_panel.topAnchor);
            _currentTopAnchor = normalAnchorDef;
        }

        /// <summary>
        /// DialogManager.Instance must exist by the time this is enabled; removing first avoids a
        /// duplicate subscription.
        /// </summary>
        private void OnEnable()
        {
            DialogManager.Instance.onDialogEvent -= DialogManager_onDialogEvent;
            DialogManager.Instance.onDialogEvent += DialogManager_onDialogEvent;
        }

        private void OnDisable()
        {
            if (DialogManager.Instance != null)
            {
                DialogManager.Instance.onDialogEvent -= DialogManager_onDialogEvent;
            }

            // The bool cast uses Unity's destroyed-object check, so a panel destroyed first is
            // skipped.
            if ((bool)_panel)
            {
                _panel.depth = _startDepth;
            }
        }
    }
}
