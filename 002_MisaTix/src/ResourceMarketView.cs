/*
 * Drives a starport market panel that buys and sells five resource types, each with single, half
 * and max (or all) buttons for both directions. Each public Buy/Sell method sends a quantity,
 * either 1 or one taken from the shared StarportDialogContext, to DoResourcesBuy or
 * DoResourcesSell in that resource's fixed argument slot. UpdateVisuals reads the same context to
 * show or hide each button and fill in its quantity and cost labels. It runs when a
 * resources-changed event arrives for the context's ship, and that subscription exists only while
 * the component is enabled.
 */
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;
using MisaTix.Unity;

public class ResourceMarketView : MonoBehaviour 
{

	/// <summary>
	/// Each resource has six buttons, buy max/half/single and sell all/half/single; UpdateVisuals
	/// passes them to UpdateResourceRow in (max, half, single) order.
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
	/// Supplies cargo space, current stock and precomputed max and half quantities per resource.
	/// UpdateVisuals logs and returns when it is null, but the Buy/Sell methods and the event
	/// handler dereference it directly, so it must be set before any of them run.
	/// </summary>
	public StarportDialogContext context = null;


	/// <summary>
	/// Argument slots used throughout are organics, gas, metals, radioactives, dark matter, so
	/// metals always go in the third slot.
	/// </summary>
	public void SellAlllMetals() { TibProxy.gameState.DoResourcesSell(0, 0, context.maxSellMetals, 0, 0); }
	public void SellHalfMetals() { TibProxy.gameState.DoResourcesSell(0, 0, context.halfSellMetals, 0, 0); }
	public void SellSingleMetal() { TibProxy.gameState.DoResourcesSell(0, 0, 1, 0, 0); }

	public void BuyMaxMetals() { TibProxy.gameState.DoResourcesBuy(0, 0, context.maxBuyMetals, 0, 0); }
	public void BuyHalfMetals() { TibProxy.gameState.DoResourcesBuy(0, 0, context.halfBuyMetals, 0, 0); }
	public void BuySingleMetal() { TibProxy.gameState.DoResourcesBuy(0, 0, 1, 0, 0); }

	public void SellAlllOrganics() { TibProxy.gameState.DoResourcesSell(context.maxSellOrganics, 0, 0, 0, 0); }
	public void SellHalfOrganics() { TibProxy.gameState.DoResourcesSell(context.halfSellOrganics, 0, 0, 0, 0); }
	public void SellSingleOrganic() { TibProxy.gameState.DoResourcesSell(1, 0, 0, 0, 0); }

	public void BuyMaxOrganics() { TibProxy.gameState.DoResourcesBuy(context.maxBuyOrganics, 0, 0, 0, 0); }
	public void BuyHalfOrganics() { TibProxy.gameState.DoResourcesBuy(context.halfBuyOrganics, 0, 0, 0, 0); }
	public void BuySingleOrganic() { TibProxy.gameState.DoResourcesBuy(1, 0, 0, 0, 0); }

	public void SellAlllGas() { TibProxy.gameState.DoResourcesSell(0, context.maxSellGas, 0, 0, 0); }
	public void SellHalfGas() { TibProxy.gameState.DoResourcesSell(0, context.halfSellGas, 0, 0, 0); }
	public void SellSingleGas() { TibProxy.gameState.DoResourcesSell(0, 1, 0, 0, 0); }

	public void BuyMaxGas() { TibProxy.gameState.DoResourcesBuy(0, context.maxBuyGas, 0, 0, 0); }
	public void BuyHalfGas() { TibProxy.gameState.DoResourcesBuy(0, context.halfBuyGas, 0, 0, 0); }
	public void BuySingleGas() { TibProxy.gameState.DoResourcesBuy(0, 1, 0, 0, 0); }

	public void SellAlllRadioactives() { TibProxy.gameState.DoResourcesSell(0, 0, 0, context.maxSellRadioactives, 0); }
	public void SellHalfRadioactives() { TibProxy.gameState.DoResourcesSell(0, 0, 0, context.halfSellRadioactives, 0); }
	public void SellSingleRadioactive() { TibProxy.gameState.DoResourcesSell(0, 0, 0, 1, 0); }

	public void BuyMaxRadioactives() { TibProxy.gameState.DoResourcesBuy(0, 0, 0, context.maxBuyRadioactives, 0); }
	public void BuyHalfRadioactives() { TibProxy.gameState.DoResourcesBuy(0, 0, 0, context.halfBuyRadioactives, 0); }
	public void BuySingleRadioactive() { TibProxy.gameState.DoResourcesBuy(0, 0, 0, 1, 0); }

	public void SellAlllDarkmatter() { TibProxy.gameState.DoResourcesSell(0, 0, 0, 0, context.maxSellDarkmatter); }
	public void SellHalfDarkmatter() { TibProxy.gameState.DoResourcesSell(0, 0, 0, 0, context.halfSellDarkmatter); }
	public void SellSingleDarkmatter() { TibProxy.gameState.DoResourcesSell(0, 0, 0, 0, 1); }

	public void BuyMaxDarkmatter() { TibProxy.gameState.DoResourcesBuy(0, 0, 0, 0, context.maxBuyDarkmatter); }
	public void BuyHalfDarkmatter() { TibProxy.gameState.DoResourcesBuy(0, 0, 0, 0, context.halfBuyDarkmatter); }
	public void BuySingleDarkmatter() { TibProxy.gameState.DoResourcesBuy(0, 0, 0, 0, 1); }


	/// <summary>
	/// The whole selection is left to game state; no quantity comes from context here.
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
	/// Shows and labels one direction's three buttons for one resource. When this resource's stock
	/// equals cargo space, the buy row is hidden and the sell row is fully shown. Otherwise the
	/// single button shows for buys, and for sells only with stock; half shows when halfQty is at
	/// least 1; max shows only when it is above both halfQty and 2. For example, maxQty 3 with
	/// halfQty 1 shows all three buttons, and maxQty 2 with halfQty 1 hides max.
	/// </summary>
	void UpdateResourceRow(ResourceType resourceType, int space, int current, int maxQty, int halfQty, ResourceExchangeButton maxBtn, ResourceExchangeButton halfBtn, ResourceExchangeButton singleBtn, bool isSelling)
	{
		// can't buy anything if there's no space.
		if (current == space)
		{
			NGUITools.SetActiveSelf(singleBtn.gameObject, isSelling);
			NGUITools.SetActiveSelf(halfBtn.gameObject, isSelling);
			NGUITools.SetActiveSelf(maxBtn.gameObject, isSelling);
		}
		else
		{
			NGUITools.SetActiveSelf(singleBtn.gameObject, !isSelling || current > 0);
			NGUITools.SetActiveSelf(halfBtn.gameObject, halfQty >= 1);
			NGUITools.SetActiveSelf(maxBtn.gameObject, (halfQty < maxQty) && (2 < maxQty));
		}

		// Checks each ResourceExchangeButton component's enabled flag, not the GameObject active
		// state set above. Because the checks are nested, a disabled single button also leaves
		// half and max unlabeled.
		if (singleBtn.enabled)
		{
			// Quantity is positive for buys and negative for sells, and cost takes the opposite
			// sign. For example, buying 1 at a BuyCost of 40 shows "+1" and "-$40".
			singleBtn.quantity = (!isSelling ? 1 : -1);
			singleBtn.cost = (!isSelling ? -resourceType.BuyCost(1) : resourceType.SellValue(1));
			if (halfBtn.enabled)
			{
				halfBtn.quantity = (!isSelling ? halfQty : -halfQty);
				halfBtn.cost = (!isSelling ? -resourceType.BuyCost(halfQty) : resourceType.SellValue(halfQty));
				if (maxBtn.enabled)
				{
					maxBtn.quantity = (!isSelling ? maxQty : -maxQty);
					maxBtn.cost = (!isSelling ? -resourceType.BuyCost(maxQty) : resourceType.SellValue(maxQty));
				}
			}
		}	
	}

	/// <summary>
	/// Recomputes all ten rows, buy then sell for each resource; every sell row passes the
	/// maxSell/halfSell figures and uses the sell-all button as its max button.
	/// </summary>
	public void UpdateVisuals()
	{
		if(context == null)
		{
			this.LogD("Context is null");
			return;
		}
		// Buying menu
		UpdateResourceRow(ResourceType.Metal, context.shipCargoSpace, context.shipMetals, context.maxBuyMetals, context.halfBuyMetals, buyMaxMetals, buyHalfMetals, buySingleMetal, false);
		UpdateResourceRow(ResourceType.Metal, context.shipCargoSpace, context.shipMetals, context.maxSellMetals, context.halfSellMetals, sellAllMetals, sellHalfMetals, sellSingleMetal, true);

		UpdateResourceRow(ResourceType.Organic, context.shipCargoSpace, context.shipOrganics, context.maxBuyOrganics, context.halfBuyOrganics, buyMaxOrganics, buyHalfOrganics, buySingleOrganic, false);
		UpdateResourceRow(ResourceType.Organic, context.shipCargoSpace, context.shipOrganics, context.maxSellOrganics, context.halfSellOrganics, sellAllOrganics, sellHalfOrganics, sellSingleOrganic, true);

		UpdateResourceRow(ResourceType.Gas, context.shipCargoSpace, context.shipGas, context.maxBuyGas, context.halfBuyGas, buyMaxGas, buyHalfGas, buySingleGas, false);
		UpdateResourceRow(ResourceType.Gas, context.shipCargoSpace, context.shipGas, context.maxSellGas, context.halfSellGas, sellAllGas, sellHalfGas, sellSingleGas, true);

		UpdateResourceRow(ResourceType.Radioactives, context.shipCargoSpace, context.shipRadioactives, context.maxBuyRadioactives, context.halfBuyRadioactives, buyMaxRadioactives, buyHalfRadioactives, buySingleRadioactive, false);
		UpdateResourceRow(ResourceType.Radioactives, context.shipCargoSpace, context.shipRadioactives, context.maxSellRadioactives, context.halfSellRadioactives, sellAllRadioactives, sellHalfRadioactives, sellSingleRadioactive, true);

		UpdateResourceRow(ResourceType.DarkMatter, context.shipCargoSpace, context.shipDarkmatter, context.maxBuyDarkmatter, context.halfBuyDarkmatter, buyMaxDarkmatter, buyHalfDarkmatter, buySingleDarkmatter, false);
		UpdateResourceRow(ResourceType.DarkMatter, context.shipCargoSpace, context.shipDarkmatter, context.maxSellDarkmatter, context.halfSellDarkmatter, sellAllDarkmatter, sellHalfDarkmatter, sellSingleDarkmatter, true);
	}

	/// <summary>
	/// Ignores changes to any entity other than the context's ship; context is dereferenced here
	/// without the null check UpdateVisuals has.
	/// </summary>
	void TibProxy_onResourcesChangedEvent(object sender, ResourcesChangedEventArgs e)
	{
		this.LogD("Resource change event");
		if(e.Source == context.ship)
			UpdateVisuals();
	}

	void OnEnable()
	{
		// Removing before adding keeps a single subscription even if OnEnable runs twice without
		// an OnDisable between; removing a handler that isn't subscribed does nothing.
		TibProxy.Instance.onResourcesChangedEvent -= TibProxy_onResourcesChangedEvent;
		TibProxy.Instance.onResourcesChangedEvent += TibProxy_onResourcesChangedEvent;
	}

	void OnDisable()
	{
		// Unity calls OnDisable before destruction as well, so a torn-down view stops receiving
		// events.
		TibProxy.Instance.onResourcesChangedEvent -= TibProxy_onResourcesChangedEvent;
	}

}
