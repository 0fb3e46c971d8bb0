/*
 * Repairs through the StarPort of the game state's Local when pressed, and does nothing if either
 * is null. Button styling follows the same change-only canRepair setter used for the metal repair
 * button.
 */
using System.Linq;
using UnityEngine;
using MisaTix.Unity.UI;
using MisaTix.Library;

namespace MisaTix.Unity
{
	public class TibButtonStarportRepair: MonoBehaviour
	{		
		private UISpriteColorGroupControllerEventListener [] _spriteColorgroupEventListeners;

		private bool _canRepair = false; // NOTE: initial value is set from Awake().
		
		private bool canRepair{
			set {
				// Update assigns true every frame, so without this check every listener would be
				// reset on every frame.
				if (_canRepair == value) return;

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
		
		private static void DoStarportRepair()
		{
			if (TibProxy.gameState == null) return;
			
			var starport = TibProxy.gameState.Local.StarPort;
			// With no starport to repair at, the press is ignored and no repair call is made.
			if (starport == null) return;
			
			TibProxy.gameState.DoRepairWith (starport);
		}
		
		void OnPress(bool isPressed)
		{
			if (!isPressed) return;
			DoStarportRepair();
		}
		
		void Awake()
		{
			_spriteColorgroupEventListeners = GetComponents<UISpriteColorGroupControllerEventListener> ();

			// Setting the field before the property makes the assignment a real change, so
			// SetPressed runs on every listener.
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
