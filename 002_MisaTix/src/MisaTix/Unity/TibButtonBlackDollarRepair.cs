/*
 * A button that buys a full repair through TibProxy.gameState.DoPurchase when pressed, and shows a
 * seconds countdown while RepairCooldown runs. Update polls the cooldown each frame and feeds
 * canRepair, whose setter switches the timer label and the pressed look of the sibling color
 * listeners only when the value changes. OnPress doesn't consult canRepair.
 */
using MisaTix.Library;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
    public class TibButtonBlackDollarRepair : MonoBehaviour
    {
        public UILabel repairTimer;
        public string helpText;

        private bool _canRepair;
        private UISpriteColorGroupControllerEventListener[] _spriteColorgroupEventListeners;

        /// <summary>
        /// On change, true hides the timer and releases the listeners, while false shows the timer
        /// and holds them pressed.
        /// </summary>
        private bool canRepair
        {
            get { return _canRepair; }
            set
            {
                if (_canRepair == value)
                {
                    return;
                }

                if (value)
                {
                    repairTimer.enabled = false;
                    foreach (var sp in _spriteColorgroupEventListeners)
                    {
                        sp.SetPressed(false, false);
                    }
                }
                else
                {
                    repairTimer.enabled = true;
                    foreach (var sp in _spriteColorgroupEventListeners)
                    {
                        sp.SetPressed(true, true);
                    }
                }

                _canRepair = value;
            }
        }

        private void DoBlackDollarRepair()
        {
            Debug.Log("TibButtonBlackDollarRepair.DoBlackDollarRepair()");

			if (TibProxy.gameState == null)
				return;

            TibProxy.gameState.DoPurchase(PurchaseItem.FullRepair);
        }

        #region MonoBehaviour implementation

        /// <summary>
        /// NGUI sends OnPress with true on press and false on release. Only the press starts a
        /// purchase.
        /// </summary>
        void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                DoBlackDollarRepair();
            }
        }

        void Awake()
        {
            _spriteColorgroupEventListeners = GetComponents<UISpriteColorGroupControllerEventListener>();
            // Forcing the backing field to false first lets the true assignment pass the change
            // check and apply the released look.
            _canRepair = false;
            canRepair = true;
        }

        void OnEnable()
        {
        }

        void OnDisable() { }

        void Update()
        {
            if (TibProxy.gameState == null)
                return;
            
            canRepair = TibProxy.gameState.RepairCooldown.IsFinished;

            // D2 pads to two digits after truncation: 7.9 seconds becomes 7, then "07". Values of
            // 100 or more print all their digits.
            var nextRepairSecs = $"{(int)TibProxy.gameState.RepairCooldown.RemainingSeconds:D2}";
            // Text is written only while the countdown is showing and only when it differs, so an
            // unchanged second doesn't reassign the label.
            if (!canRepair && !repairTimer.text.Equals(nextRepairSecs))
            {
                repairTimer.text = nextRepairSecs;
            }
        }

        #endregion
    }
}
