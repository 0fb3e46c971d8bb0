/*
 * Cancel buttons for the current attack and follow actions, laid out by an optional UITable on the
 * same object. Each cancel handler sends a null target to DoAttack or DoFollow. Update shows a
 * button by enabling its component and setting alpha 1 while a target exists, shows its cooldown
 * text, and otherwise hides it with alpha 0 and a disabled component. OnEnable and OnDisable
 * activate and deactivate the button objects themselves.
 */
using MisaTix.Library.Entities;
using MisaTix.Unity.Map;
using UnityEngine;

namespace MisaTix.Unity
{
    public class TibButtonCancelActiveAction : MonoBehaviour
    {
        public Spellbook.Unity.SBUI.SBUIButton cancelAttackButton;
        public Spellbook.Unity.SBUI.SBUIButton cancelFollowButton;
        public UILabel attackCooldownLabel;
        public UILabel followCooldownLabel;

        private UITable _table;

        /// <summary>
        /// Passes a null CombatEntity as the attack target; the cast fixes which parameter type the
        /// null binds to.
        /// </summary>
        public void OnCancelAttack()
        {
            TibProxy.gameState.DoAttack((CombatEntity)null);
        }

        public void OnCancelFollow()
        {
            TibProxy.gameState.DoFollow((CombatEntity)null);
        }

        public void OnRecenterMap()
        {
            SectorMap.Instance.controller.TranslateToPlayerSector(false);
        }

        void Awake()
        {
            _table = GetComponent<UITable>();
            // The handlers are added in Awake, so each is registered once for the component's
            // lifetime.
            EventDelegate.Add(cancelAttackButton.onClick, OnCancelAttack);
            EventDelegate.Add(cancelFollowButton.onClick, OnCancelFollow);
        }

        void Update()
        {
            if (TibProxy.gameState == null)
                return;

            var gameState = TibProxy.gameState;
            if (gameState.MyAttackTarget != null)
            {
                // The button is revealed only when it was hidden, so the table is asked to
                // reposition once when it appears.
                if (!cancelAttackButton.enabled)
                {
                    cancelAttackButton.enabled = true;
                    cancelAttackButton.GetComponent<UIWidget>().alpha = 1;

                    if (_table != null)
                    {
                        _table.repositionNow = true;
                    }
                }

                // While the cooldown runs, the label shows the remaining-seconds text; once it
                // finishes, the label is cleared.
                if (gameState.AttackCooldown.IsFinished)
                {
                    attackCooldownLabel.text = string.Empty;
                }
                else
                {
                    attackCooldownLabel.text = gameState.AttackCooldown.RemainingSecondsString;
                }
            }
            else
            {
                // The hide path runs on every frame with no attack target, requesting a reposition
                // each time.
                attackCooldownLabel.text = string.Empty;
                cancelAttackButton.GetComponent<UIWidget>().alpha = 0;
                cancelAttackButton.enabled = false;

                if (_table != null)
                {
                    _table.repositionNow = true;
                }
            }

            if (gameState.MyFollowTarget != null)
            {
                if (!cancelFollowButton.enabled)
                {
                    cancelFollowButton.enabled = true;
                    cancelFollowButton.GetComponent<UIWidget>().alpha = 1;
                    if (_table != null)
                    {
                        _table.repositionNow = true;
                    }
                }

                // The follow button's label reflects MoveCooldown.
                if (gameState.MoveCooldown.IsFinished)
                {
                    followCooldownLabel.text = string.Empty;
                }
                else
                {
                    followCooldownLabel.text = gameState.MoveCooldown.RemainingSecondsString;

                }
                // While a follow target exists, a reposition is requested every frame, and the
                // return skips the hide block below.
                if (_table != null)
                {
                    _table.repositionNow = true;
                }
                return;
            }
            // Reached only when there is no follow target.
            followCooldownLabel.text = string.Empty;
            cancelFollowButton.GetComponent<UIWidget>().alpha = 0;
            cancelFollowButton.enabled = false;

            if (_table != null)
            {
                _table.repositionNow = true;
            }
        }

        /// <summary>
        /// Update never changes active state; it only toggles the button components and alpha, so
        /// reactivation happens here.
        /// </summary>
        void OnEnable()
        {
            cancelAttackButton.gameObject.SetActive(true);
            cancelFollowButton.gameObject.SetActive(true);
        }

        void OnDisable()
        {
            // OnEnable reactivates these objects; Update only toggles the button components and
            // alpha.
            attackCooldownLabel.text = string.Empty;
            followCooldownLabel.text = string.Empty;
            cancelAttackButton.gameObject.SetActive(false);
            cancelFollowButton.gameObject.SetActive(false);
        }
    }
}
