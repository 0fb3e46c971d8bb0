/*
 * Repairs the player's own ship through the shared game state when pressed. Awake gathers the
 * color-group listeners on this object, and the canRepair setter restyles them only when the flag
 * changes.
 */
using System.Linq;
using UnityEngine;
using MisaTix.Unity.UI;
using MisaTix.Library;

namespace MisaTix.Unity
{
	public class TibButtonMetalRepair: MonoBehaviour
	{		
		private UISpriteColorGroupControllerEventListener [] _spriteColorgroupEventListeners;
		
		private bool _canRepair = false; // NOTE: initial value is set from Awake().
		
		private bool canRepair{
			set {
				// The early return stops Update's per-frame assignments from resetting every
				// listener each frame.
				if (value == _canRepair) return;
				
				_canRepair = value;
				
				foreach (UISpriteColorGroupControllerEventListener spriteColorgroupEventListener in _spriteColorgroupEventListeners)
				{
					if (_canRepair)
					{
						spriteColorgroupEventListener.SetPressed(false, false);
					}
					else 
					{
						spriteColorgroupEventListener.isEnabled = false;
					}
				}
			}			
		}
		
		private static void DoMetalRepair()
		{
			if (TibProxy.gameState == null) return;
			TibProxy.gameState.DoRepair(TibProxy.gameState.MyShip);
		}
		
		void OnPress(bool isPressed)
		{
			// OnPress arrives on both press and release, so repairing only on press gives one
			// repair per click.
			if (!isPressed) return;
			DoMetalRepair();
		}
		
		void Awake()
		{
			_spriteColorgroupEventListeners = GetComponents<UISpriteColorGroupControllerEventListener> ();
			
			// Setting the field first makes the next assignment count as a change, so the
			// listeners get set up.
			_canRepair = false;
			this.canRepair = true;
		}
		
		void Update()
		{
			if (TibProxy.gameState == null || TibProxy.gameState.MyLoc == null) return;
			
			this.canRepair = true;
		}
	}
}
