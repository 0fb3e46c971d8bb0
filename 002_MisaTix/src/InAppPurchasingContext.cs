/*
 * Ties a purchase processor, an order manager and a store interface together and starts store
 * purchases in the current player's name. isValid needs the processor and the manager,
 * isBillingInitialized also asks the store, and TryPurchase only logs until the store reports it
 * is initialized.
 */
using System;
using Spellbook.Unity.Steam;
using MisaTix.Unity.UI;
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Unity;
using Log = MisaTix.Library.Log;

#pragma warning disable 618
public class InAppPurchasingContext : IInAppPurchasingContext
{
    /// <summary>
    /// Last non-empty player name seen by purchaserName, returned when the game state has no named
    /// player.
    /// </summary>
    private string _lastNameUsed;
    public IPurchaseProcessor iapProcessor { get; private set; }
    public IIapOrderManager iapManager { get; private set; }
    public IStoreInterface iapStore { get; private set; }

    public virtual string purchaserName
    {
        get
        {
            // A loaded player's name is cached and returned; after that player is gone the cached
            // name is still returned, and if no name was ever seen the result is empty.
            if (TibProxy.gameState != null && TibProxy.gameState.MyPlayer != null && !String.IsNullOrEmpty(TibProxy.gameState.MyPlayer.Name))
            {
                _lastNameUsed = TibProxy.gameState.MyPlayer.Name;
                return TibProxy.gameState.MyPlayer.Name;
            }
            if (!String.IsNullOrEmpty(_lastNameUsed))
            {
                return _lastNameUsed;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Determine if in a state valid for making a purchase.
    /// </summary>
    public bool isValid
    {
        get { return iapProcessor != null && iapManager != null; }
    }

    public bool isBillingInitialized
    {
        get { return isValid && iapStore.IsInitialized; }
    }

    public InAppPurchasingContext(IIapOrderManager iapManager, 
        IPurchaseProcessor iapProcessor, 
        IStoreInterface iapStore)
    {
        this.iapManager = iapManager;
        this.iapProcessor = iapProcessor;
        this.iapStore = iapStore;
    }

    public InAppPurchasingContext(IIapOrderManager iapManager,IPurchaseProcessor iapProcessor)    
    {
        this.iapManager = iapManager;
        this.iapProcessor = iapProcessor;
    }

    /// <summary>
    /// Initiates a purchase. Internals may use character name on loaded gamestate.
    /// </summary>
    /// <param name="productId"></param>
    public void TryPurchase(string productId)
    {
        if (!iapStore.IsInitialized)
        {
            MisaTix.Library.Log.D(this, "TryPurchase", "Purchasing system is not initialized");
            return;
        }
        // The purchaser name sent here may be the cached one or empty.
        iapStore.InitiatePurchase(productId, purchaserName);
    }
}
#pragma warning restore 618
