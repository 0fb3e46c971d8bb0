/*
 * Shows the seconds left on EarthJumpTime in the required UILabel while that timer is running. The
 * label is disabled and emptied when the timer finishes, and it stays hidden while there is no
 * game state.
 */
using System;
using UnityEngine;

namespace MisaTix.Unity
{
	[RequireComponent(typeof(UILabel))]
	public class TibJumpTimer: MonoBehaviour
	{
		private UILabel _label;
		
		private bool _isJumping;
		private bool isJumping {
			get {return _isJumping;}
			set {
				if (_isJumping == value) return;
				
				_isJumping = value;
				
				if (_isJumping){
					if (!_label.enabled) _label.enabled = true;
				} else {
					if (_label.enabled) _label.enabled = false;
					// Clearing the text means the label shows fresh digits, not a stale count,
					// when it is shown again.
					_label.text = string.Empty;
				}
			}
		}
		
		
		void Awake()
		{
			_label = GetComponent<UILabel> ();
			_isJumping = true; // set to some value to force a change on Awake.
			this.isJumping = false;
		}
		
		void Update()
		{
			if (TibProxy.gameState == null) return;
			
			this.isJumping = !(TibProxy.gameState.EarthJumpTime.IsFinished);
			
			if (this.isJumping){
				// The int cast truncates and D2 pads to at least two digits, so 7.9 seconds shows
				// "07" and 125.4 shows "125".
				var message = string.Format("{0:D2}", (int)TibProxy.gameState.EarthJumpTime.RemainingSeconds);
				// The text is assigned only when it changes, not on every frame.
				if (!_label.text.Equals(message))
				{
					_label.text = message;
				}
			}
		}
	}
}
