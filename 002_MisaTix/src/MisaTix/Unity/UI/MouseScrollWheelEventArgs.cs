/*
 * Carries a scroll delta and the NGUI camera it came from; a listener calls Handle to mark the
 * event consumed, and later listeners can check isHandled.
 */
using System;
using AdvancedInspector;

namespace MisaTix.Unity.UI
{
    [AdvancedInspector]
    public class MouseScrollWheelEventArgs : EventArgs
    {
        public float delta { get; private set; }
        public UICamera nguiCamera { get; private set; }
        public bool isHandled { get; private set; }

        public MouseScrollWheelEventArgs(float pDelta, UICamera cam)
        {
            this.delta = pDelta;
            this.nguiCamera = cam;
        }
        
        public void Handle()
        {
            isHandled = true;
        }
    }
}
