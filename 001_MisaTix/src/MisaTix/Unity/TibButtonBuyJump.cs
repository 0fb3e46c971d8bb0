/*
 * Jump button that buys an Earth, Rift or Corp jump, depending on jumpType, through
 * TibProxy.gameState. While EarthJumpTime is not finished, the sprite color group listeners show
 * the pressed look. Every jump type uses that same timer.
 */
using MisaTix.Library.Entities;
using UnityEngine;
using MisaTix.Unity.UI;
using MisaTix.Library;
using Spellbook.Unity.SBUI;

namespace MisaTix.Unity
{
  public class TibButtonBuyJump
		: MonoBehaviour 
	{
    #region Enums
    public enum JumpType { Earth, Rift, Corp }
    #endregion

    #region Properties
    /// <summary>
    /// The pressed look is applied only when the value actually changes.
    /// </summary>
    private bool isJumping
    {
      get { return _isJumping; }
      set
      {
        if(_isJumping == value) { return; }
        if(!value)// is not jumping
        {
          foreach(var sc in _spriteColorgroupEventListeners) { sc.SetPressed(false, false); }
        }
        else
        {
          foreach(var sc in _spriteColorgroupEventListeners) { sc.SetPressed(true, true); }
        }
        _isJumping = value;
      }
    }
    #endregion

    #region Public
    public JumpType jumpType;
    #endregion

    #region Private
    private UISpriteColorGroupControllerEventListener[] _spriteColorgroupEventListeners;
    private bool _isJumping;
    #endregion

    #region EventHandlers
    /// <summary>
    /// Purchases the selected jump for the player's ship.
    /// </summary>
    private void DoJump()
    {
      UnityEngine.Debug.Log("TibButtonJumptoEarth.DoBlackDollarRepair()");
      if(TibProxy.gameState != null)
      {
        // Any jumpType outside the three cases makes no purchase.
        switch(jumpType)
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
    }

    #endregion

		#region NGUI UI Event Callbacks
		private void OnPress(bool isPressed)
		{
			if (isPressed)
      {
				DoJump();
      }	
		}
		#endregion

		#region MonoBehaviour

		private void Awake()
		{
      _spriteColorgroupEventListeners = GetComponents<UISpriteColorGroupControllerEventListener>();
    }

		private void OnEnable()
		{
      // Each branch seeds the backing field with the opposite value, so the setter always runs and
      // applies the correct look when the object is enabled. With no game state, the button shows
      // as not jumping.
      if(TibProxy.gameState == null)
      {
        _isJumping = true;
        isJumping = false;
      }
      else
      {
        var jumping = (!TibProxy.gameState.EarthJumpTime.IsFinished);
        _isJumping = !jumping;
        isJumping = jumping;
      }
    }

    private void Update()
    {
      if(TibProxy.gameState != null)
      {
        // With no game state, the last look stays as it was.
        isJumping = (!TibProxy.gameState.EarthJumpTime.IsFinished);
      }
    }
    #endregion
  }

}
