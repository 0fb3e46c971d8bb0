/*
 * Drives the starport resource market panel: five resources each have a buy row and a sell row of
 * three ResourceExchangeButtons for the largest, half and single quantity. The public methods are
 * click handlers that read amounts from the shared StarportDialogContext and pass them to
 * DoResourcesBuy or DoResourcesSell in the slot for their resource. UpdateVisuals redraws all ten
 * rows from the same context and runs again whenever TibProxy reports a resource change on the
 * context's ship, a subscription held only while the component is enabled. Handlers dereference
 * context directly; only UpdateVisuals tolerates it being null.
 */
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Client.Events;
using MisaTix.Unity;
using UnityEngine;

public class ResourceMarketView : MonoBehaviour
{
    /// <summary>
    /// Each resource and direction has a triple that UpdateResourceRow receives as max, half and
    /// single, in that order.
    /// </summary>
    public ResourceExchangeButton buyMaxMetals;
    public ResourceExchangeButton buyHalfMetals;
    public ResourceExchangeButton buySingleMetal;
    public ResourceExchangeButton sellAllMetals;
    public ResourceExchangeButton sellHalfMetals;
    public ResourceExchangeButton sellSingleMetal;
    public ResourceExchangeButton buyMaxOrganics;
    public ResourceExchangeButton buyHalfOrganics;
    public ResourceExchangeButton buySingleOrganic;
    public ResourceExchangeButton sellAllOrganics;
    public ResourceExchangeButton sellHalfOrganics;
    public ResourceExchangeButton sellSingleOrganic;
    public ResourceExchangeButton buyMaxGas;
    public ResourceExchangeButton buyHalfGas;
    public ResourceExchangeButton buySingleGas;
    public ResourceExchangeButton sellAllGas;
    public ResourceExchangeButton sellHalfGas;
    public ResourceExchangeButton sellSingleGas;
    public ResourceExchangeButton buyMaxRadioactives;
    public ResourceExchangeButton buyHalfRadioactives;
    public ResourceExchangeButton buySingleRadioactive;
    public ResourceExchangeButton sellAllRadioactives;
    public ResourceExchangeButton sellHalfRadioactives;
    public ResourceExchangeButton sellSingleRadioactive;
    public ResourceExchangeButton buyMaxDarkmatter;
    public ResourceExchangeButton buyHalfDarkmatter;
    public ResourceExchangeButton buySingleDarkmatter;
    public ResourceExchangeButton sellAllDarkmatter;
    public ResourceExchangeButton sellHalfDarkmatter;
    public ResourceExchangeButton sellSingleDarkmatter;
    /// <summary>
    /// Supplies the ship's cargo space and holdings plus the precomputed max and half quantities
    /// for every button row.
    /// </summary>
    public StarportDialogContext context;

    /// <summary>
    /// Argument slots run organics, gas, metals, radioactives, darkmatter, so metals always go in
    /// the third slot with all others zero.
    /// </summary>
    public void SellAlllMetals()
    {
        TibProxy.gameState.DoResourcesSell(0, 0, context.maxSellMetals, 0, 0);
    }

    public void SellHalfMetals()
    {
        TibProxy.gameState.DoResourcesSell(0, 0, context.halfSellMetals, 0, 0);
    }

    /// <summary>
    /// Single trades always pass 1, without reading the context.
    /// </summary>
    public void SellSingleMetal()
    {
        TibProxy.gameState.DoResourcesSell(0, 0, 1, 0, 0);
    }

    public void BuyMaxMetals()
    {
        TibProxy.gameState.DoResourcesBuy(0, 0, context.maxBuyMetals, 0, 0);
    }

    public void BuyHalfMetals()
    {
        TibProxy.gameState.DoResourcesBuy(0, 0, context.halfBuyMetals, 0, 0);
    }

    public void BuySingleMetal()
    {
        TibProxy.gameState.DoResourcesBuy(0, 0, 1, 0, 0);
    }

    /// <summary>
    /// Organics use the first slot.
    /// </summary>
    public void SellAlllOrganics()
    {
        TibProxy.gameState.DoResourcesSell(context.maxSellOrganics, 0, 0, 0, 0);
    }

    public void SellHalfOrganics()
    {
        TibProxy.gameState.DoResourcesSell(context.halfSellOrganics, 0, 0, 0, 0);
    }

    public void SellSingleOrganic()
    {
        TibProxy.gameState.DoResourcesSell(1, 0, 0, 0, 0);
    }

    public void BuyMaxOrganics()
    {
        TibProxy.gameState.DoResourcesBuy(context.maxBuyOrganics, 0, 0, 0, 0);
    }

    public void BuyHalfOrganics()
    {
        TibProxy.gameState.DoResourcesBuy(context.halfBuyOrganics, 0, 0, 0, 0);
    }

    public void BuySingleOrganic()
    {
        TibProxy.gameState.DoResourcesBuy(1, 0, 0, 0, 0);
    }

    /// <summary>
    /// Gas uses the second slot.
    /// </summary>
    public void SellAlllGas()
    {
        TibProxy.gameState.DoResourcesSell(0, context.maxSellGas, 0, 0, 0);
    }

    public void SellHalfGas()
    {
        TibProxy.gameState.DoResourcesSell(0, context.halfSellGas, 0, 0, 0);
    }

    public void SellSingleGas()
    {
        TibProxy.gameState.DoResourcesSell(0, 1, 0, 0, 0);
    }

    public void BuyMaxGas()
    {
        TibProxy.gameState.DoResourcesBuy(0, context.maxBuyGas, 0, 0, 0);
    }

    public void BuyHalfGas()
    {
        TibProxy.gameState.DoResourcesBuy(0, context.halfBuyGas, 0, 0, 0);
    }

    public void BuySingleGas()
    {
        TibProxy.gameState.DoResourcesBuy(0, 1, 0, 0, 0);
    }

    /// <summary>
    /// Radioactives use the fourth slot.
    /// </summary>
    public void SellAlllRadioactives()
    {
        TibProxy.gameState.DoResourcesSell(0, 0, 0, context.maxSellRadioactives, 0);
    }

    public void SellHalfRadioactives()
    {
        TibProxy.gameState.DoResourcesSell(0, 0, 0, context.halfSellRadioactives, 0);
    }

    public void SellSingleRadioactive()
    {
        TibProxy.gameState.DoResourcesSell(0, 0, 0, 1, 0);
    }

    public void BuyMaxRadioactives()
    {
        TibProxy.gameState.DoResourcesBuy(0, 0, 0, context.maxBuyRadioactives, 0);
    }

    public void BuyHalfRadioactives()
    {
        TibProxy.gameState.DoResourcesBuy(0, 0, 0, context.halfBuyRadioactives, 0);
    }

    public void BuySingleRadioactive()
    {
        TibProxy.gameState.DoResourcesBuy(0, 0, 0, 1, 0);
    }

    /// <summary>
    /// Darkmatter uses the fifth slot.
    /// </summary>
    public void SellAlllDarkmatter()
    {
        TibProxy.gameState.DoResourcesSell(0, 0, 0, 0, context.maxSellDarkmatter);
    }

    public void SellHalfDarkmatter()
    {
        TibProxy.gameState.DoResourcesSell(0, 0, 0, 0, context.halfSellDarkmatter);
    }

    public void SellSingleDarkmatter()
    {
        TibProxy.gameState.DoResourcesSell(0, 0, 0, 0, 1);
    }

    public void BuyMaxDarkmatter()
    {
        TibProxy.gameState.DoResourcesBuy(0, 0, 0, 0, context.maxBuyDarkmatter);
    }

    public void BuyHalfDarkmatter()
    {
        TibProxy.gameState.DoResourcesBuy(0, 0, 0, 0, context.halfBuyDarkmatter);
    }

    public void BuySingleDarkmatter()
    {
        TibProxy.gameState.DoResourcesBuy(0, 0, 0, 0, 1);
    }

    /// <summary>
    /// Bulk sells leave the choice of quantities to the game state; no context values are read.
    /// </summary>
    public void SellAllNonMetalResources()
    {
        TibProxy.gameState.DoResourcesSellAllExceptMetals();
    }

    public void SellAllResources()
    {
        TibProxy.gameState.DoResourcesSellAll();
    }

    /// <summary>
    /// Shows or hides one row's three buttons and writes their labels. current is the ship's
    /// holding of this resource and space its cargo capacity; maxQty and halfQty are what the max
    /// and half buttons trade.
    /// </summary>
    private void UpdateResourceRow(ResourceType resourceType, int space, int current, int maxQty, int halfQty, 
                                   ResourceExchangeButton maxBtn, ResourceExchangeButton halfBtn, ResourceExchangeButton singleBtn, 
                                   bool isSelling)
    {
        // When the holding equals the cargo space, every sell button is shown and every buy button
        // hidden, whatever maxQty and halfQty are.
        if (current == space)
        {
            NGUITools.SetActiveSelf(singleBtn.gameObject, isSelling);
            NGUITools.SetActiveSelf(halfBtn.gameObject, isSelling);
            NGUITools.SetActiveSelf(maxBtn.gameObject, isSelling);
        }
        else
        {
            // Buy rows always show the single button here; sell rows need at least one unit on
            // board.
            NGUITools.SetActiveSelf(singleBtn.gameObject, !isSelling || current > 0);
            // Half is shown once it trades at least one unit.
            NGUITools.SetActiveSelf(halfBtn.gameObject, halfQty >= 1);
			// Max appears only when it trades more than half and more than two units. E.g. maxQty
			// 3, halfQty 1 shows all three; maxQty 2, halfQty 1 hides max; maxQty 1, halfQty 0
			// hides both half and max.
			NGUITools.SetActiveSelf(maxBtn.gameObject, (halfQty < maxQty) && (2 < maxQty));
        }
        // Labels are written only when the button component's enabled flag is set, and the checks
        // nest, so half and max labels depend on the buttons before them being enabled.
        if (singleBtn.enabled)
        {
            // Buy quantities display with a plus and sell quantities with a minus, e.g. a halfQty
            // of 5 in a sell row shows -5.
            singleBtn.quantity = !isSelling ? 1 : -1;
            // Cost sign is reversed: buying shows a negative amount from BuyCost and selling a
            // positive amount from SellValue.
            singleBtn.cost = !isSelling ? -resourceType.BuyCost(1) : resourceType.SellValue(1);
            if (halfBtn.enabled)
            {
                halfBtn.quantity = !isSelling ? halfQty : -halfQty;
                halfBtn.cost = !isSelling ? -resourceType.BuyCost(halfQty) : resourceType.SellValue(halfQty);
             
                if (maxBtn.enabled)
                {
                    maxBtn.quantity = !isSelling ? maxQty : -maxQty;
                    maxBtn.cost = !isSelling ? -resourceType.BuyCost(maxQty) : resourceType.SellValue(maxQty);
                }
            }
        }
    }

    /// <summary>
    /// Redraws all five resources, buy row then sell row, using the same cargo space and holding
    /// for both; logs and returns when context is not set.
    /// </summary>
    public void UpdateVisuals()
    {
        if (context == null)
        {
            this.LogD("Context is null");
            return;
        }

        // ///////////////////////// Metals /////////////////////////////////
        UpdateResourceRow(ResourceType.METAL, context.shipCargoSpace, context.shipMetals, context.maxBuyMetals, context.halfBuyMetals,
                          buyMaxMetals, buyHalfMetals, buySingleMetal, false);
        // Sell rows pass true, which switches the visibility rules and label signs inside
        // UpdateResourceRow.
        UpdateResourceRow(ResourceType.METAL, context.shipCargoSpace, context.shipMetals, context.maxSellMetals, context.halfSellMetals,
                          sellAllMetals, sellHalfMetals, sellSingleMetal, true);

        // ///////////////////////// Organics /////////////////////////////////
        UpdateResourceRow(ResourceType.ORGANIC, context.shipCargoSpace, context.shipOrganics, context.maxBuyOrganics, context.halfBuyOrganics,
                          buyMaxOrganics, buyHalfOrganics, buySingleOrganic, false);
        UpdateResourceRow(ResourceType.ORGANIC, context.shipCargoSpace, context.shipOrganics, context.maxSellOrganics, context.halfSellOrganics,
                          sellAllOrganics, sellHalfOrganics, sellSingleOrganic, true);
        
        // ///////////////////////// Gas /////////////////////////////////
        UpdateResourceRow(ResourceType.GAS, context.shipCargoSpace, context.shipGas, context.maxBuyGas, context.halfBuyGas,
                          buyMaxGas, buyHalfGas, buySingleGas, false);
        UpdateResourceRow(ResourceType.GAS, context.shipCargoSpace, context.shipGas, context.maxSellGas, context.halfSellGas,
                          sellAllGas, sellHalfGas, sellSingleGas, true);

        // ///////////////////////// Radioactives /////////////////////////////////
        UpdateResourceRow(ResourceType.RADIOACTIVE, context.shipCargoSpace, context.shipRadioactives, context.maxBuyRadioactives, context.halfBuyRadioactives,
                          buyMaxRadioactives, buyHalfRadioactives, buySingleRadioactive, false);
        UpdateResourceRow(ResourceType.RADIOACTIVE, context.shipCargoSpace, context.shipRadioactives, context.maxSellRadioactives, context.halfSellRadioactives,
                          sellAllRadioactives, sellHalfRadioactives, sellSingleRadioactive, true);

        // ///////////////////////// Darkmatter /////////////////////////////////
        UpdateResourceRow(ResourceType.DARKMATTER, context.shipCargoSpace, context.shipDarkmatter, context.maxBuyDarkmatter, context.halfBuyDarkmatter,
                          buyMaxDarkmatter, buyHalfDarkmatter, buySingleDarkmatter, false);
        UpdateResourceRow(ResourceType.DARKMATTER, context.shipCargoSpace, context.shipDarkmatter, context.maxSellDarkmatter, context.halfSellDarkmatter,
                          sellAllDarkmatter, sellHalfDarkmatter, sellSingleDarkmatter, true);
    }

    /// <summary>
    /// Redraws only for changes whose source is the very ship object held by context, compared by
    /// reference rather than equality.
    /// </summary>
    void TibProxy_onResourcesChangedEvent(object sender, ResourcesChangedEventArgs e)
    {
        this.LogD("Resource change event");
        if (ReferenceEquals(e.Source, context.ship))
        {
            UpdateVisuals();
        }
    }

    /// <summary>
    /// Removing before adding keeps the handler from being registered twice if OnEnable runs again.
    /// </summary>
    void OnEnable()
    {
        TibProxy.Instance.onResourcesChangedEvent -= TibProxy_onResourcesChangedEvent;
        TibProxy.Instance.onResourcesChangedEvent += TibProxy_onResourcesChangedEvent;
    }

    /// <summary>
    /// Unsubscribes so a disabled panel no longer redraws on resource changes.
    /// </summary>
    void OnDisable()
    {
        TibProxy.Instance.onResourcesChangedEvent -= TibProxy_onResourcesChangedEvent;
    }

}
