/*
 * Drives the ship factory page of the planet dialog. It shows the selected ship class's price in
 * four currencies and its stats card, decides which buy or use buttons appear, and sends button
 * presses to the game state as buy or swap requests. The selected class is read from
 * dialogContext. Update re-runs UpdateVisuals every frame while a game state exists, so labels and
 * buttons follow changes in balance and ownership without explicit refresh calls. Awake caches the
 * button objects that the visibility pass uses.
 */
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;

using Spellbook.Unity.SBUI;

/// <summary>
/// Planet dialog ship factory page view.
/// </summary>
public class PlanetDialogShipFactoryView
	: MonoBehaviour
{


	// Public Members

	#region Public Members

	public UIGrid					buttonGrid;
	/// <summary>
	/// Awake caches each button's GameObject. For the four buy buttons it also caches the "Border"
	/// component that SetCurrencyButtonState recolours.
	/// </summary>
	public SBUIButton   			buyWithCredits;
	public SBUIButton   			buyWithBlackDollars;
	public SBUIButton				buyWithRewardPoints;
	public SBUIButton				buyWithCombatPoints;
	public SBUIButton   			useShip;
	public SBUIButton				showTerraformingView;

	/// <summary>
	/// Each price label holds the context's cost text, "N/A" when the class is not sold in that
	/// currency, or an empty string after ResetVisuals.
	/// </summary>
	public UILabel	creditValueLabel;
	public UILabel	blackDollarValueLabel;
	public UILabel	rewardPointValueLabel;
	public UILabel  combatPointValueLabel;

	/// <summary>
	/// These are the border colours for three buy-button states: offered and affordable, offered
	/// but unaffordable, and not offered in that currency.
	/// </summary>
	public Color canPurchaseWithCurrencyColor;
	public Color canNotAffordColor;
	public Color notPurchasableWithCurrencyColor;
	public ShipFactoryShipStatsCard shipStats;
	
	/// <summary>
	/// Gets or sets the dialog context.
	/// </summary>
	/// <value>The dialog context.</value>
	public PlanetDialogContext dialogContext { get; set; }
	
	/// <summary>
	/// Affordability is not checked here; it is only reflected in the border colour.
	/// </summary>
	public void BuyWithCredits()
	{
		TibProxy.gameState.DoBuyShip(dialogContext.selectedShipClass, CurrencyType.NormalCredits);
	}
	
	public void BuyWithBlackDollars()
	{
		// The popup replaces the purchase only when the class is sold for BlackDollars and the
		// balance is below its cost. Otherwise the request goes ahead.
		if(TibProxy.gameState.Bank.BlackDollars < dialogContext.selectedShipClass.BlackDollarCost() &&
		   dialogContext.selectedShipClass.CanBuy(CurrencyType.BlackDollar))
		{
			// Warn user that they don't have enough Blackdollars
			BlackDollarPopupDialog dlg = DialogManager.ShowDialogAsPopup<BlackDollarPopupDialog>();
			// For example, a cost of 12500 formats as "12,500".
			dlg.messageText.text = string.Format("That requires {0:##,###} BlackDollars!",
			                                     dialogContext.selectedShipClass.BlackDollarCost());
			return;
		}

		TibProxy.gameState.DoBuyShip(dialogContext.selectedShipClass, CurrencyType.BlackDollar);
	}
	
	public void BuyWithRewardPoints()
	{
		TibProxy.gameState.DoBuyShip(dialogContext.selectedShipClass, CurrencyType.RewardPoints);
	}

	public void BuyWithCombatPoints()
	{
		TibProxy.gameState.DoBuyShip(dialogContext.selectedShipClass, CurrencyType.CombatPoints);
	}
	
	/// <summary>
	/// UpdateButtonVisibility shows this button only for an owned class that is not the current
	/// ship.
	/// </summary>
	public void UseShip()
	{
		TibProxy.gameState.DoSwapShips(dialogContext.selectedShipClass, 0);
	}

	public void UpdateVisuals()
	{
		// None, Count and GebeckLots are never offered for sale, so the labels and stats are
		// cleared, the buttons hidden, and no price logic runs for them.
		if(dialogContext.selectedShipClass == ShipClass.None ||
			dialogContext.selectedShipClass == ShipClass.Count ||
			dialogContext.selectedShipClass == ShipClass.GebeckLots)
		{
			ResetVisuals();
			UpdateButtonVisibility();
			return;
		}
		
		
		// Each currency follows the same pattern: the context's preformatted cost when CanBuy
		// allows that currency, otherwise "N/A".
		if(dialogContext.selectedShipClass.CanBuy(CurrencyType.NormalCredits))
		{
			creditValueLabel.text = dialogContext.selectedShipClassCreditCostText;
		}
		else
		{
			creditValueLabel.text = "N/A";
		}

		if(dialogContext.selectedShipClass.CanBuy(CurrencyType.BlackDollar))
		{
			blackDollarValueLabel.text = dialogContext.selectedShipClassBlackDollarCost;
		}
		else
		{
			blackDollarValueLabel.text = "N/A";
		}

		if(dialogContext.selectedShipClass.CanBuy(CurrencyType.RewardPoints))
		{
			rewardPointValueLabel.text = dialogContext.selectedShipClassRewardPointCost;
		}
		else 
		{
			rewardPointValueLabel.text = "N/A";
		}
		
		if(dialogContext.selectedShipClass.CanBuy(CurrencyType.CombatPoints))
		{
			combatPointValueLabel.text = dialogContext.selectedShipClassCombatPointCost;
		}
		else 
		{
			combatPointValueLabel.text = "N/A";
		}
		
		shipStats.UpdateVisuals(dialogContext.selectedShipClass);
		UpdateButtonVisibility();
	}
	
	/// <summary>
	/// Clears the subtitle, the four price labels and the stats card. It runs from Awake, from Hide
	/// and from the unsellable-class branch of UpdateVisuals.
	/// </summary>
	public void ResetVisuals()
	{
		dialogContext.dialogSubtitleText = "";

		creditValueLabel.text = "";
		blackDollarValueLabel.text = "";
		combatPointValueLabel.text = "";
		rewardPointValueLabel.text = "";

		shipStats.ResetVisuals();
	}
	
	#endregion
	
	
	// Private Members
	
	#region Private Members

	private GameObject	_btnUseShipGo;
	private GameObject	_btnBuyWithCreditsGo;
	private GameObject	_btnBuyWithBlackDollarsGo;
	private GameObject	_btnBuyWithCombatPointsGo;
	private GameObject	_btnBuyWithRewardPointsGo;

	private SBUIButtonComponent _btnBuyWithCreditsBorder;
	private SBUIButtonComponent _btnBuyWithBlackDollarsBorder;
	private SBUIButtonComponent _btnBuyWithCombatPointsBorder;
	private SBUIButtonComponent _btnBuyWithRewardPointsBorder;
		
	private void Awake()
	{
		_btnUseShipGo = useShip.gameObject;
		_btnBuyWithCreditsGo	= buyWithCredits.gameObject;
		_btnBuyWithBlackDollarsGo = buyWithBlackDollars.gameObject;
		_btnBuyWithCombatPointsGo = buyWithCombatPoints.gameObject;
		_btnBuyWithRewardPointsGo = buyWithRewardPoints.gameObject;

		// The child component named "Border" holds the normal, hover and pressed colours that
		// SetCurrencyButtonState writes.
		_btnBuyWithCreditsBorder = buyWithCredits.GetButtonComponentForObject("Border");
		_btnBuyWithBlackDollarsBorder = buyWithBlackDollars.GetButtonComponentForObject("Border");
		_btnBuyWithCombatPointsBorder = buyWithCombatPoints.GetButtonComponentForObject("Border");
		_btnBuyWithRewardPointsBorder = buyWithRewardPoints.GetButtonComponentForObject("Border");
		
		ResetVisuals();
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		// The reset runs before deactivation, so the subtitle and labels start blank the next time
		// the page is shown.
		ResetVisuals();
		gameObject.SetActive(false);
	}
	
	private void UpdateButtonVisibility()
	{
		// Without a game state there is no ownership or balance to test, so the buttons are left
		// as they are.
		if (TibProxy.gameState == null) return;

		if(dialogContext.selectedShipClass == ShipClass.None ||
		   dialogContext.selectedShipClass == ShipClass.Count ||
		   dialogContext.selectedShipClass == ShipClass.GebeckLots)
		{
			NGUITools.SetActiveSelf(_btnUseShipGo, false);
			NGUITools.SetActiveSelf(_btnBuyWithCreditsGo, false);
			NGUITools.SetActiveSelf(_btnBuyWithBlackDollarsGo, false);
			NGUITools.SetActiveSelf(_btnBuyWithCombatPointsGo.gameObject, false);
			NGUITools.SetActiveSelf(_btnBuyWithRewardPointsGo.gameObject, false);

			return;
		}

		// Ships is indexed by class and gives whether the player owns that class. An owned class
		// gets no buy buttons.
		if(TibProxy.gameState.Ships[dialogContext.selectedShipClass])
		{
			// Show use
			bool isCurrentShip = dialogContext.selectedShipClass == TibProxy.gameState.MyShip.Class;
			NGUITools.SetActiveSelf(_btnUseShipGo, !isCurrentShip);
			NGUITools.SetActiveSelf(_btnBuyWithCreditsGo, false);
			NGUITools.SetActiveSelf(_btnBuyWithBlackDollarsGo, false);
			NGUITools.SetActiveSelf(_btnBuyWithCombatPointsGo.gameObject, false);
			NGUITools.SetActiveSelf(_btnBuyWithRewardPointsGo.gameObject, false);
		}
		else
		{
			// Buy button
			bool isCreditBuyable = dialogContext.selectedShipClass.CanBuy(CurrencyType.NormalCredits);
			bool isBlackDollarBuyable = dialogContext.selectedShipClass.CanBuy(CurrencyType.BlackDollar);
			bool isRewBuyable = dialogContext.selectedShipClass.CanBuy(CurrencyType.RewardPoints);
			bool isCombatBuyable = dialogContext.selectedShipClass.CanBuy(CurrencyType.CombatPoints);

			// CanBuy says whether the class is sold in a currency at all. CanBuyShip says whether
			// the player can buy it with that currency now, which chooses between the affordable
			// and unaffordable colours.
			bool canBuyWithCredits = TibProxy.gameState.CanBuyShip(dialogContext.selectedShipClass, CurrencyType.NormalCredits);
			bool canBuyWithBlackDollars = TibProxy.gameState.CanBuyShip(dialogContext.selectedShipClass, CurrencyType.BlackDollar);
			bool canBuyWithCombatPoints = TibProxy.gameState.CanBuyShip(dialogContext.selectedShipClass, CurrencyType.CombatPoints);
			bool canBuyWithRewardPoints = TibProxy.gameState.CanBuyShip(dialogContext.selectedShipClass, CurrencyType.RewardPoints);

			SetCurrencyButtonState(isCreditBuyable, canBuyWithCredits, buyWithCredits, _btnBuyWithCreditsBorder);
			// When offered, the BlackDollars button always gets the affordable colour. A shortfall
			// is reported by the popup in BuyWithBlackDollars instead.
			SetCurrencyButtonState(isBlackDollarBuyable, true, buyWithBlackDollars, _btnBuyWithBlackDollarsBorder);
			
			SetCurrencyButtonState(isCombatBuyable, canBuyWithCombatPoints, buyWithCombatPoints, _btnBuyWithCombatPointsBorder);
			SetCurrencyButtonState(isRewBuyable, canBuyWithRewardPoints, buyWithRewardPoints, _btnBuyWithRewardPointsBorder);

			NGUITools.SetActiveSelf(_btnUseShipGo, false);

			// All four buy buttons are shown, even for currencies the class is not sold in. Those
			// buttons only get the not-purchasable colour.
			NGUITools.SetActiveSelf(_btnBuyWithCreditsGo, true);
			NGUITools.SetActiveSelf(_btnBuyWithBlackDollarsGo, true);
			NGUITools.SetActiveSelf(_btnBuyWithCombatPointsGo.gameObject, true);
			NGUITools.SetActiveSelf(_btnBuyWithRewardPointsGo.gameObject, true);
		}

		// The terraforming button is shown on every planet except Earth.
		NGUITools.SetActiveSelf(showTerraformingView.gameObject, !dialogContext.planet.IsEarth);

		// Reposition grid
		buttonGrid.Reposition();
	}

	/// <summary>
	/// Picks one of three border colours: not offered, offered and affordable, or offered but
	/// unaffordable. The colours and SetState(Normal) are written only when one of the three states
	/// differs from the target, so the repeated per-frame call with an unchanged outcome leaves the
	/// button untouched.
	/// </summary>
	private void SetCurrencyButtonState(bool isBuyable, bool canPurchase, SBUIButton button, SBUIButtonComponent btnBorderComponent)
	{
		if(isBuyable)
		{
			if(canPurchase)
			{
				if(	btnBorderComponent.normal.color != canPurchaseWithCurrencyColor ||
			   	   	btnBorderComponent.hover.color != canPurchaseWithCurrencyColor ||
			   	   	btnBorderComponent.pressed.color != canPurchaseWithCurrencyColor )
				{
					btnBorderComponent.normal.color = canPurchaseWithCurrencyColor;
					btnBorderComponent.hover.color = canPurchaseWithCurrencyColor;
					btnBorderComponent.pressed.color = canPurchaseWithCurrencyColor;
					button.SetState(SBUIButtonComponent.State.Normal);
				}
			}
			else
			{
				if(	btnBorderComponent.normal.color != canNotAffordColor ||
			   	   	btnBorderComponent.hover.color != canNotAffordColor ||
			   	   	btnBorderComponent.pressed.color != canNotAffordColor )
				{
					btnBorderComponent.normal.color = canNotAffordColor;
					btnBorderComponent.hover.color = canNotAffordColor;
					btnBorderComponent.pressed.color = canNotAffordColor;
					button.SetState(SBUIButtonComponent.State.Normal);
				}
			}
		}
		else
		{
			if(	btnBorderComponent.normal.color != notPurchasableWithCurrencyColor ||
		   	   	btnBorderComponent.hover.color != notPurchasableWithCurrencyColor ||
		   	   	btnBorderComponent.pressed.color != notPurchasableWithCurrencyColor )
			{
				btnBorderComponent.normal.color = notPurchasableWithCurrencyColor;
				btnBorderComponent.hover.color = notPurchasableWithCurrencyColor;
				btnBorderComponent.pressed.color = notPurchasableWithCurrencyColor;
				button.SetState(SBUIButtonComponent.State.Normal);
			}
		}
	}

	private void Update()
	{
		// Runs every frame, re-reading prices, ownership and balances.
		if(TibProxy.gameState != null) UpdateVisuals();
	}

	#endregion

}
