/*
 * Repair button. On press it asks TibProxy.gameState to purchase a FullRepair, and each frame it
 * mirrors the repair cooldown. While the cooldown runs, every sprite color group listener on the
 * object shows the pressed look and the timer label shows the remaining whole seconds. When the
 * cooldown finishes, the look returns to normal and the timer is hidden.
 */
using UnityEngine;
using MisaTix.Unity.UI;
using System.Diagnostics;
using MisaTix.Library.Entities;
using Spellbook.Unity.SBUI;
using System;
using MisaTix.Library;

namespace MisaTix.Unity
{
  public class TibButtonBlackDollarRepair
		: MonoBehaviour
	{
    #region Properties
    /// <summary>
    /// The setter changes visuals only when the value actually changes, so calling it every frame
    /// from Update costs nothing extra.
    /// </summary>
    private bool canRepair
    {
      get { return _canRepair;}
      set
      {
        if(_canRepair == value) { return; }
        if(value)
        {
          repairTimer.enabled = false;
          foreach(var sc in _spriteColorgroupEventListeners) { sc.SetPressed(false, false); }
        }
        else
        {
          repairTimer.enabled = true;
          foreach(var sc in _spriteColorgroupEventListeners) { sc.SetPressed(true, true); }
        }
        _canRepair = value;
      }
    }
    #endregion

    #region Public Fields
    public UILabel repairTimer;
    public string helpText;
    #endregion

    #region Private Fields
    private bool _canRepair;
    private UISpriteColorGroupControllerEventListener[] _spriteColorgroupEventListeners;
    #endregion

    #region EventHandlers
    /// <summary>
    /// Purchases a full repair of the player's ship.
    /// </summary>
    private void DoBlackDollarRepair()
    {
      UnityEngine.Debug.Log("TibButtonBlackDollarRepair.DoBlackDollarRepair()");
      if(TibProxy.gameState != null)
      {
        TibProxy.gameState.DoPurchase(PurchaseItem.FullRepair);
      }
    }

    #endregion

    #region NGUI UI Event Callbacks
    private void OnPress(bool isPressed)
    {
      if(isPressed)
      {
        // The purchase is requested on press down, not on release.
        DoBlackDollarRepair();
      }
    }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
      _spriteColorgroupEventListeners = GetComponents<UISpriteColorGroupControllerEventListener>();
      // The backing field is first set opposite to the target value so that the setter runs and
      // applies the not-pressed look on startup.
      _canRepair = false;
      canRepair = true;
    }

		private void OnEnable()
		{
		}

    private void OnDisable()
    {
    }

    private void Update()
    {
      if(TibProxy.gameState != null)
      {
        canRepair = TibProxy.gameState.RepairCooldown.IsFinished;
        // D2 pads to at least two digits after truncation. For example, 7.9 seconds shows "07" and
        // 125 shows "125".
        var remainingSeconds = string.Format("{0:D2}", (int)TibProxy.gameState.RepairCooldown.RemainingSeconds);
        // The text is assigned only when it differs, so the label is not rebuilt every frame.
        if(!canRepair && !repairTimer.text.Equals(remainingSeconds))
        {
          repairTimer.text = remainingSeconds;
        }
      }
    }
    #endregion
  }
}
