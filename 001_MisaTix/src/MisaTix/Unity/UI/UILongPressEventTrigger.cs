/*
 * Tells a click from a long press on an NGUI object. A release before longPressDelay seconds of
 * real time runs onClick. Holding for longer fires onLongPress as soon as Update sees the delay
 * exceeded, without waiting for the release. current records the last trigger pressed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class UILongPressEventTrigger : MonoBehaviour
    {
        public static UILongPressEventTrigger current;

        public float longPressDelay = 1f;
        [HideInInspector]
        public List<EventDelegate> onLongPress = new List<EventDelegate>();
        [HideInInspector]
        public List<EventDelegate> onClick = new List<EventDelegate>();

        float _pressStart;
        bool _isPressed;
        /// <summary>
        /// Elapsed time of the current press, computed in Update while pressed.
        /// </summary>
        float _pressDelta;

        void OnPress(bool isDown)
        {
            if (isDown)
            {
                current = this;
                _isPressed = true;
                _pressStart = RealTime.time;
            }
            else
            {
                if (_isPressed)
                {
                    // With a delay of 1, releasing after 0.4 s counts as a click; a delta of
                    // exactly 1 counts as a long press.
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
                    // Clearing the flag makes the real release after a long press fired from
                    // Update do nothing.
                    _isPressed = false;
                    _pressStart = 0;
                }
            }
        }

        void Update()
        {
            if (_isPressed)
            {
                _pressDelta = RealTime.time - _pressStart;
                if (_pressDelta > longPressDelay)
                {
                    // Fires the long press through the release path, without waiting for the
                    // finger to lift.
                    OnPress(false);
                }
            }
        }
    }
}
