/*
 * Carries a scroll delta and the NGUI camera that received it; a listener calls Handle to mark the
 * event consumed, and the flag can only be set, never cleared.
 */
using System;

namespace MisaTix.Unity.UI
{
    [AdvancedInspector.AdvancedInspector]
    public class MouseScrollWheelEventArgs : EventArgs
    {
        public float delta
        {
            get; private set;
        }

        public UICamera nguiCamera
        {
            get; private set;
        }

        public bool isHandled
        {
            get; private set;
        }

        public MouseScrollWheelEventArgs(float pDelta, UICamera cam)
        {
            delta = pDelta;
            nguiCamera = cam;
        }

        public void Handle()
        {
            isHandled = true;
        }
    }
}
