/*
 * While enabled, this GameObject is NGUI's fall-through target, so it gets input that no widget
 * takes, and it forwards scroll-wheel deltas to the static onMouseScrollEventHandler. Scrolls are
 * held back while a pooled entity list is scrolling and for 20 frames after the last such scroll.
 */
using System;
using MisaTix.Unity;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class FallthroughNGUIEventHandler : MonoBehaviour
    {
        public bool listIsScrolling;
        public static EventHandler<MouseScrollWheelEventArgs> onMouseScrollEventHandler;

        private int _nextPossibleMoveFrame = 0;
        private void OnPress(bool isDown)
        {
            UnityEngine.Debug.Log("FallthroughNGUIEventHandler.OnPress - " + isDown.ToString());
        }

        private void OnScroll(float delta)
        {
            if (PooledEntityListManager.isScrolling)
            {
                // Example: a list scroll at frame 100 blocks forwarding until frame 120.
                _nextPossibleMoveFrame = Time.frameCount + 20;
                return;
            }
            if (Time.frameCount >= _nextPossibleMoveFrame)
            {
                // only do this if the PooledEntityListManager isn't scrolling, and 
                // if we haven't zoomed sector map recently
                if (onMouseScrollEventHandler != null)
                {
                    MouseScrollWheelEventArgs ea = new MouseScrollWheelEventArgs(delta, UICamera.current);
                    onMouseScrollEventHandler(this, ea);
                }
            }
        }

        private void OnEnable()
        {
            UICamera.fallThrough = gameObject;
        }

        private void OnDisable()
        {
            // Clears fallThrough unconditionally, even if another object has set it since.
            UICamera.fallThrough = null;
        }
    }
}
