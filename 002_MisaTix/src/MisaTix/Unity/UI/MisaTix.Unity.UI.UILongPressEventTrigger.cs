/*
 * Tells a short press from a long press on an NGUI object, using OnPress messages timed with
 * RealTime. A release before longPressDelay seconds runs onClick. Holding past that delay makes
 * Update run onLongPress at once, without waiting for the release.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class UILongPressEventTrigger : MonoBehaviour
    {
        public float longPressDelay = 1f;
        [HideInInspector]
        public List<EventDelegate> onLongPress = new List<EventDelegate>();
        [HideInInspector]
        public List<EventDelegate> onClick = new List<EventDelegate>();

        private float _pressStart;
        private bool _isPressed;
        private float _pressDelta;
        /// <summary>
        /// Set on each press-down so the callbacks can tell which trigger fired. It is never
        /// cleared afterwards.
        /// </summary>
        public static UILongPressEventTrigger current;

        private void OnPress(bool isDown)
        {
            if (isDown)
            {
                current = this;
                _isPressed = true;
                _pressStart = RealTime.time;
            }
            else if (_isPressed)
            {
                // Example with longPressDelay 1: releasing after 0.4 s runs onClick.
                if (_pressDelta < longPressDelay)
                {
                    Debug.Log("UILongPressEventTrigger.OnPress() - click");
                    EventDelegate.Execute(onClick);
                }
                else
                {
                    Debug.Log("UILongPressEventTrigger.OnPress() - longPress");
                    EventDelegate.Execute(onLongPress);
                }

                _isPressed = false;
                _pressStart = 0f;
            }
        }

        private void Update()
        {
            if (_isPressed)
            {
                _pressDelta = RealTime.time - _pressStart;
                // Holding to 1.02 s ends the press here and runs onLongPress. The later real
                // release finds _isPressed false and does nothing.
                if (_pressDelta > longPressDelay)
                {
                    OnPress(false);
                }
            }
        }
    }
}
