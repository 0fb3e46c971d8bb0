/*
 * Registers its object as NGUI's fallthrough target while enabled, so scroll events no widget
 * consumes arrive here and are passed on through the static onMouseScrollEventHandler. While a
 * pooled entity list is scrolling, forwarding is suppressed, and it stays suppressed for 20 frames
 * after the last such scroll.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class FallthroughNGUIEventHandler : MonoBehaviour {
        public bool listIsScrolling;
        public static System.EventHandler<MouseScrollWheelEventArgs> onMouseScrollEventHandler;

        private int _nextPossibleMoveFrame = 0; // stops multiple window changes from a single scroll when entering/exiting full screen
        
        void OnPress(bool isDown) {
            Debug.Log("FallthroughNGUIEventHandler.OnPress - " + isDown);
        }

        void OnScroll(float delta) {
            if (PooledEntityListManager.isScrolling)
            {
                // Example: a list scroll seen at frame 100 blocks forwarding until frame 120.
                _nextPossibleMoveFrame = Time.frameCount + 20;
                return;
            }

            if (_nextPossibleMoveFrame <= Time.frameCount)
                if (onMouseScrollEventHandler != null)
                {
                    var evnt = new MouseScrollWheelEventArgs(delta, UICamera.current);
                    onMouseScrollEventHandler(this, evnt);
                }
        }

        // ********* MonoBehaivour *********

        void OnEnable () {
            UICamera.fallThrough = gameObject;
        }

        void OnDisable()
        {
            // Clears the global target even if another object had taken it over in the meantime.
            UICamera.fallThrough = null;
        }
    }
}
