/*
 * A button that buys an Earth, Rift or Corp jump depending on jumpType when pressed. isJumping
 * holds the sibling color listeners pressed while EarthJumpTime is still running, whatever the
 * jumpType. OnEnable applies that state at once, and Update keeps polling it.
 */
using MisaTix.Library;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
    public class TibButtonBuyJump : MonoBehaviour
    {
        public enum JumpType
        {
            Earth,
            Rift,
            Corp
        };

        public JumpType jumpType;

        private UISpriteColorGroupControllerEventListener[] _spriteColorgroupEventListeners;
        private bool _isJumping;

        /// <summary>
        /// The setter acts only on change: true holds the listeners pressed and false releases
        /// them.
        /// </summary>
        private bool isJumping
        {
            get { return _isJumping; }
            set
            {
                if (_isJumping == value)
                {
                    return;
                }

                if (value)
                {
                    foreach (var sp in _spriteColorgroupEventListeners)
                    {
                        sp.SetPressed(true, true);
                    }
                }
                else
                {
                    foreach (var sp in _spriteColorgroupEventListeners)
                    {
                        sp.SetPressed(false, false);
                    }
                }
                _isJumping = value;
            }
        }

        private void DoJump()
        {
            Debug.Log("TibButtonJumptoEarth.DoBlackDollarRepair()");

			if (TibProxy.gameState == null)
				return;

            // Each JumpType maps to one PurchaseItem. A value outside the three cases buys
            // nothing.
            switch (jumpType)
            {
                case JumpType.Earth:
                    TibProxy.gameState.DoPurchase(PurchaseItem.EarthJump);
                    break;
                case JumpType.Rift:
                    TibProxy.gameState.DoPurchase(PurchaseItem.RiftJump);
                    break;
                case JumpType.Corp:
                    TibProxy.gameState.DoPurchase(PurchaseItem.CorpJump);
                    break;
            }
        }

        #region MonoBehaviour implementation

        void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                DoJump();
            }
        }

        void Awake()
        {
            _spriteColorgroupEventListeners = GetComponents<UISpriteColorGroupControllerEventListener>();
        }

        void OnEnable()
        {
			if (TibProxy.gameState == null)
			{
				// With no game state, setting the backing field to true first lets the false
				// assignment pass the change check, so the listeners are released.
				_isJumping = true;
				isJumping = false;
				return;
			}

            // jumpAvailable is true while EarthJumpTime is not finished. The backing field is set
            // to its opposite so the next assignment always passes the change check and reapplies
            // the pressed state.
            var jumpAvailable = !TibProxy.gameState.EarthJumpTime.IsFinished;

            _isJumping = !jumpAvailable;
            isJumping = jumpAvailable;
        }

        void Update()
        {
            if (TibProxy.gameState == null)
                return;

            // Every jumpType reads EarthJumpTime here, not a timer of its own.
            isJumping = !TibProxy.gameState.EarthJumpTime.IsFinished;
        }

        #endregion
    }
}
