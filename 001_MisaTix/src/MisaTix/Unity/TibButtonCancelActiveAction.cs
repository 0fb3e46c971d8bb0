/*
 * Panel with two cancel buttons. Awake wires their clicks to DoAttack(null) and DoFollow(null) on
 * TibProxy.gameState. Each frame, Update shows a button only while the matching attack or follow
 * target exists, and fills its label with the remaining cooldown seconds. It asks the UITable to
 * reposition when a button changes visibility. Enabling the panel activates both buttons, and
 * disabling it clears both labels and deactivates the buttons. OnRecenterMap moves the SectorMap
 * controller to the player's sector.
 */
using Spellbook.Unity.SBUI;
using System;
using UnityEngine;

namespace MisaTix.Unity
{
	public class TibButtonCancelActiveAction
		: MonoBehaviour
	{
		#region Public

		public SBUIButton cancelAttackButton;
		public SBUIButton cancelFollowButton;

		public UILabel attackCooldownLabel;
		public UILabel followCooldownLabel;

		#endregion

		#region Private

		private UITable _table;

		#endregion

		#region Event Handlers

		public void OnCancelAttack()
		{
			// Passing null asks the game state to clear the current attack target.
			TibProxy.gameState.DoAttack(null);
		}

		public void OnCancelFollow()
		{
			TibProxy.gameState.DoFollow(null);
		}

		public void OnRecenterMap()
		{
      MisaTix.Unity.UI.PreInstantiatedSingleton<Map.SectorMap>.Instance.controller.TranslateToPlayerSector(false);
		}
		#endregion

		#region MonoBehaviour

		private void Awake()
		{
			_table = GetComponent<UITable>();
			EventDelegate.Add(cancelAttackButton.onClick, OnCancelAttack);
			EventDelegate.Add(cancelFollowButton.onClick, OnCancelFollow);
		}

		private void Update()
		{
			// Without a game state the panel is left exactly as the last update set it.
			if(TibProxy.gameState == null) { return; }

			var gameState = TibProxy.gameState;

			// cancel attack button
			if(gameState.MyAttackTarget != null)
			{
				// The button is re-enabled and the table repositioned only on the change from
				// hidden to shown, not every frame.
				if(!cancelAttackButton.enabled)
				{
					cancelAttackButton.enabled = true;
					cancelAttackButton.GetComponent<UIWidget>().alpha = 1f;
					if(_table != null) { _table.repositionNow = true; }
				}
				if(TibProxy.gameState.AttackCooldown.IsFinished)
				{
					attackCooldownLabel.text = String.Empty;
				}
				else
				{
					attackCooldownLabel.text = gameState.AttackCooldown.RemainingSecondsString;
				}
			}
			else
			{
				// This branch runs every frame while there is no attack target, so the label stays
				// cleared and a reposition is requested each time.
				attackCooldownLabel.text = String.Empty;
				cancelAttackButton.GetComponent<UIWidget>().alpha = 0f;
				cancelAttackButton.enabled = false;
				if(_table != null) { _table.repositionNow = true; }
			}

			// cancel follow button
			if(gameState.MyFollowTarget != null)
			{
				if(!cancelFollowButton.enabled)
				{
					cancelFollowButton.enabled = true;
					cancelFollowButton.GetComponent<UIWidget>().alpha = 1f;
					if(_table != null) { _table.repositionNow = true; }
				}
				// The follow label shows the move cooldown, blank when it has finished.
				if(TibProxy.gameState.MoveCooldown.IsFinished)
				{
					followCooldownLabel.text = String.Empty;
				}
				else
				{
					followCooldownLabel.text = gameState.MoveCooldown.RemainingSecondsString;
				}
				if(_table != null) { _table.repositionNow = true; }
			}
			else
			{
				followCooldownLabel.text = String.Empty;
				cancelFollowButton.GetComponent<UIWidget>().alpha = 0f;
				cancelFollowButton.enabled = false;
				if(_table != null) { _table.repositionNow = true; }
			}
		}

		private void OnEnable()
		{
			cancelAttackButton.gameObject.SetActive(true);
			cancelFollowButton.gameObject.SetActive(true);
		}

		private void OnDisable()
		{
			// Labels are cleared so that stale cooldown text is not shown when the panel is
			// enabled again.
			attackCooldownLabel.text = String.Empty;
			followCooldownLabel.text = String.Empty;
			cancelAttackButton.gameObject.SetActive(false);
			cancelFollowButton.gameObject.SetActive(false);
		}

		#endregion	
	}
}
