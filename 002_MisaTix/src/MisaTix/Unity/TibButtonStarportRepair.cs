/*
 * A button that repairs at the local starport when pressed and does nothing when there is none.
 * The canRepair setter acts only on change: true releases the sibling color listeners, and false
 * disables them. Awake forces the true state, and Update sets true again whenever a game state
 * with a location exists.
 */
using MisaTix.Library.Entities;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
    public class TibButtonStarportRepair : MonoBehaviour
    {
        private UISpriteColorGroupControllerEventListener[] _spriteColorgroupEventListeners;
        private bool _canRepair;

        private bool canRepair
        {
            set
            {
                if (_canRepair == value)
                    return;

                _canRepair = value;

                foreach (var sp in _spriteColorgroupEventListeners)
                {
                    if (_canRepair == true)
                        sp.SetPressed(false, false);
                    else
                        sp.isEnabled = false;
                }
            }
        }

        private static void DoStarportRepair()
        {
            if (TibProxy.gameState == null)
                return;

            // A null starport means no repair request is sent.
            var starport = TibProxy.gameState.Local.StarPort;
            if (starport != null)
                TibProxy.gameState.DoRepairWith(starport);
        }

        void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                DoStarportRepair();
            }
        }

        void Awake()
        {
            _spriteColorgroupEventListeners = GetComponents<UISpriteColorGroupControllerEventListener>();
            // Forcing the backing field to false lets the true assignment pass the change check
            // and release the listeners.
            _canRepair = false;
            canRepair = true;
        }

        void Update()
        {
            // Only true is ever assigned here, so after Awake this has no visible effect.
            if (TibProxy.gameState != null && TibProxy.gameState.MyLoc != null)
            {
                canRepair = true;
            }
        }
    }
}
