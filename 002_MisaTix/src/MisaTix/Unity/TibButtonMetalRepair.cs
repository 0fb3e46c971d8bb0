/*
 * A button that repairs the player's ship through DoRepair when pressed. The canRepair setter acts
 * only on change: true releases the sibling color listeners, and false disables them. Awake forces
 * the true state, and Update sets true again whenever a game state with a location exists. Nothing
 * in this class assigns false.
 */
using MisaTix.Library.Entities;
using MisaTix.Unity.UI;
using UnityEngine;


namespace MisaTix.Unity
{
    public class TibButtonMetalRepair : MonoBehaviour
    {
        private UISpriteColorGroupControllerEventListener[] _spriteColorgroupEventListeners;
        private bool _canRepair;

		private bool canRepair
		{
			set
			{
				if (value == _canRepair)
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

        private static void DoMetalRepair()
		{
			if (TibProxy.gameState == null)
				return;

			// MyShip is cast to PlayerCombatEntity; a non-null ship of another type throws
			// InvalidCastException.
			TibProxy.gameState.DoRepair((PlayerCombatEntity)TibProxy.gameState.MyShip);
        }

        #region MonoBehaviour implementation

        void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                DoMetalRepair();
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
            if (TibProxy.gameState != null && TibProxy.gameState.MyLoc != null)
            {
                canRepair = true;
            }
        }

        #endregion
    }
}
