/*
 * Shows the prices, stats and purchase buttons for the ship class selected in the planet dialog,
 * and sends buy or swap requests to the game state. Update reruns UpdateVisuals on every frame
 * while TibProxy.gameState exists. Because of that, the labels, the stats card and the buttons
 * follow changes to dialogContext.selectedShipClass, to ship ownership and to balances with no
 * explicit refresh calls. UpdateButtonVisibility decides which buttons appear and passes each
 * currency's border coloring to SetCurrencyButtonState. Awake caches the button objects and border
 * components that these methods use, so it must run before any refresh.
 */
using UnityEngine;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;

public class PlanetDialogShipFactoryView : MonoBehaviour
{
    /// <summary>
    /// Shared selection state. ResetVisuals, UpdateVisuals and the buy handlers all read it without
    /// a null check, so it must be assigned before any of them runs.
    /// </summary>
    public PlanetDialogContext dialogContext { get; set; }

    public UIGrid buttonGrid;
    public SBUIButton buyWithCredits;
    public SBUIButton buyWithBlackDollars;
    public SBUIButton buyWithRewardPoints;
    public SBUIButton buyWithCombatPoints;
    public SBUIButton useShip;
    public SBUIButton showTerraformingView;
    public UILabel creditValueLabel;
    public UILabel blackDollarValueLabel;
    public UILabel rewardPointValueLabel;
    public UILabel combatPointValueLabel;
    /// <summary>
    /// Border colors for three cases: the class is sold for the currency and affordable, it is sold
    /// but too expensive, or it is not sold for that currency at all. SetCurrencyButtonState picks
    /// between them.
    /// </summary>
    public Color canPurchaseWithCurrencyColor;
    public Color canNotAffordColor;
    public Color notPurchasableWithCurrencyColor;
    public ShipFactoryShipStatsCard shipStats;

    /// <summary>
    /// Cached in Awake and switched on or off by UpdateButtonVisibility on every refresh.
    /// </summary>
    private GameObject _btnUseShipGo;
    private GameObject _btnBuyWithCreditsGo;
    private GameObject _btnBuyWithBlackDollarsGo;
    private GameObject _btnBuyWithCombatPointsGo;
    private GameObject _btnBuyWithRewardPointsGo;
    /// <summary>
    /// The child component named Border on each buy button. Only its state colors change to show
    /// whether the ship can be bought.
    /// </summary>
    private SBUIButtonComponent _btnBuyWithCreditsBorder;
    private SBUIButtonComponent _btnBuyWithBlackDollarsBorder;
    private SBUIButtonComponent _btnBuyWithCombatPointsBorder;
    private SBUIButtonComponent _btnBuyWithRewardPointsBorder;

    #region Interface Methods
    public void BuyWithCredits()
    {
        // There is no balance check here. The request goes straight to the game state, and the
        // border color is the only cue that the balance is short.
        TibProxy.gameState.DoBuyShip(dialogContext.selectedShipClass, CurrencyType.Credits);
    }

    public void BuyWithBlackDollars()
    {
        // The popup appears only when the balance is below the cost and the class is sold for
        // BlackDollars; in every other case the purchase request is sent. Example: a balance of
        // 500 and a cost of 1200 give the popup text "That requires 1,200 BlackDollars!".
        if (TibProxy.gameState.Bank.BlackDollars < dialogContext.selectedShipClass.BlackDollarCost() && dialogContext.selectedShipClass.CanBuy(CurrencyType.BlackDollars))
        {
            var dialog = DialogManager.ShowDialogAsPopup<BlackDollarPopupDialog>();
            dialog.messageText.text = string.Format("That requires {0:##,###} BlackDollars!", dialogContext.selectedShipClass.BlackDollarCost());
        }
        else
        {
            TibProxy.gameState.DoBuyShip(dialogContext.selectedShipClass, CurrencyType.BlackDollars);
        }
    }

    public void BuyWithRewardPoints()
    {
        TibProxy.gameState.DoBuyShip(dialogContext.selectedShipClass, CurrencyType.RewardPoints);
    }

    public void BuyWithCombatPoints()
    {
        TibProxy.gameState.DoBuyShip(dialogContext.selectedShipClass, CurrencyType.CombatPoints);
    }

    public void UseShip()
    {
        // UpdateButtonVisibility shows this button only for an owned class that is not the ship
        // currently in use.
        TibProxy.gameState.DoSwapShips(dialogContext.selectedShipClass, 0);
    }
    #endregion

    public void UpdateVisuals()
    {
        // None, NULL and LAST mean no real class is selected. Returning here keeps CanBuy, the
        // stats card and the button logic from being asked about them.
        if (dialogContext.selectedShipClass == ShipClass.None || dialogContext.selectedShipClass == ShipClass.NULL ||
            dialogContext.selectedShipClass == ShipClass.LAST)
        {
            ResetVisuals();
            return;
        }

        // Each label shows "N/A" when the class can't be bought with that currency, and otherwise
        // shows the cost string that the context already holds. This view does no number
        // formatting itself.
        creditValueLabel.text = (!dialogContext.selectedShipClass.CanBuy(CurrencyType.Credits))
                                    ? "N/A"
                                    : dialogContext.selectedShipClassCreditCostText;
        blackDollarValueLabel.text = (!dialogContext.selectedShipClass.CanBuy(CurrencyType.BlackDollars))
                                         ? "N/A"
                                         : dialogContext.selectedShipClassBlackDollarCost;
        rewardPointValueLabel.text = (!dialogContext.selectedShipClass.CanBuy(CurrencyType.RewardPoints))
                                         ? "N/A"
                                         : dialogContext.selectedShipClassRewardPointCost;
        combatPointValueLabel.text = (!dialogContext.selectedShipClass.CanBuy(CurrencyType.CombatPoints))
                                         ? "N/A"
                                         : dialogContext.selectedShipClassCombatPointCost;

        shipStats.UpdateVisuals(dialogContext.selectedShipClass);

        // Runs after the labels and stats, and finishes by repositioning the button grid.
        UpdateButtonVisibility();
    }

    public void ResetVisuals()
    {
        // Clears the subtitle held in the shared context as well as this view's own labels.
        dialogContext.dialogSubtitleText = string.Empty;

        creditValueLabel.text = string.Empty;
        blackDollarValueLabel.text = string.Empty;
        combatPointValueLabel.text = string.Empty;
        rewardPointValueLabel.text = string.Empty;

        shipStats.ResetVisuals();
    }

    void Awake()
    {
        _btnUseShipGo = useShip.gameObject;
        _btnBuyWithCreditsGo = buyWithCredits.gameObject;
        _btnBuyWithBlackDollarsGo = buyWithBlackDollars.gameObject;
        _btnBuyWithCombatPointsGo = buyWithCombatPoints.gameObject;
        _btnBuyWithRewardPointsGo = buyWithRewardPoints.gameObject;

        // Each Border component is looked up once here. SetCurrencyButtonState later edits the
        // state colors on these cached components.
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
        // Clears the labels before deactivating, so a later Show starts with empty labels until
        // the next Update fills them.
        ResetVisuals();
        gameObject.SetActive(false);
    }

    private void UpdateButtonVisibility()
    {
        var gs = TibProxy.gameState;
        // With no game state, nothing is changed, not even the grid layout.
        if (gs == null) return;

        if (dialogContext.selectedShipClass == ShipClass.NULL ||
            dialogContext.selectedShipClass == ShipClass.None ||
            dialogContext.selectedShipClass == ShipClass.LAST)
        {
            NGUITools.SetActiveSelf(_btnUseShipGo, false);
            NGUITools.SetActiveSelf(_btnBuyWithCreditsGo, false);
            NGUITools.SetActiveSelf(_btnBuyWithBlackDollarsGo, false);
            NGUITools.SetActiveSelf(_btnBuyWithCombatPointsGo.gameObject, false);
            NGUITools.SetActiveSelf(_btnBuyWithRewardPointsGo.gameObject, false);
            return;
        }

        // Ships is indexed by class and yields whether the player owns it. For an owned class,
        // every buy button is hidden, and Use Ship is shown unless this class is the current ship.
        if (gs.Ships[dialogContext.selectedShipClass])
        {
            bool isCurrentStation = dialogContext.selectedShipClass == TibProxy.gameState.MyShip.Class;

            NGUITools.SetActiveSelf(_btnUseShipGo, !isCurrentStation);
            NGUITools.SetActiveSelf(_btnBuyWithCreditsGo, false);
            NGUITools.SetActiveSelf(_btnBuyWithBlackDollarsGo, false);
            NGUITools.SetActiveSelf(_btnBuyWithCombatPointsGo.gameObject, false);
            NGUITools.SetActiveSelf(_btnBuyWithRewardPointsGo.gameObject, false);
        }
        else
        {
            // isBuyable says whether the class is sold for that currency at all; canAfford asks
            // the game state whether the current balance covers it. Together they drive the
            // three-way color choice in SetCurrencyButtonState.
            bool isBuyableWithCredits = dialogContext.selectedShipClass.CanBuy(CurrencyType.Credits);
            bool isBuyableWithBlackDollars = dialogContext.selectedShipClass.CanBuy(CurrencyType.BlackDollars);
            bool isBuyableWithRewardPoints = dialogContext.selectedShipClass.CanBuy(CurrencyType.RewardPoints);
            bool isBuyableWithCombatPoints = dialogContext.selectedShipClass.CanBuy(CurrencyType.CombatPoints);
            bool canAffordWithCredits =
                TibProxy.gameState.CanBuyShip(dialogContext.selectedShipClass, CurrencyType.Credits);
            bool canAffordWithCombatPoints =
                TibProxy.gameState.CanBuyShip(dialogContext.selectedShipClass, CurrencyType.CombatPoints);
            bool canAffordWithRewardPoints =
                TibProxy.gameState.CanBuyShip(dialogContext.selectedShipClass, CurrencyType.RewardPoints);

            // Black Dollars are always shown as affordable; the buy handler offers a popup when short
            SetCurrencyButtonState(isBuyableWithCredits, canAffordWithCredits, buyWithCredits, _btnBuyWithCreditsBorder);
            SetCurrencyButtonState(isBuyableWithBlackDollars, true, buyWithBlackDollars, _btnBuyWithBlackDollarsBorder);
            SetCurrencyButtonState(isBuyableWithCombatPoints, canAffordWithCombatPoints, buyWithCombatPoints,
                                   _btnBuyWithCombatPointsBorder);
            SetCurrencyButtonState(isBuyableWithRewardPoints, canAffordWithRewardPoints, buyWithRewardPoints,
                                   _btnBuyWithRewardPointsBorder);

            // For an unowned class, all four buy buttons are shown, even when a currency isn't
            // accepted or can't cover the cost. The border color carries that difference.
            NGUITools.SetActiveSelf(_btnUseShipGo, false);
            NGUITools.SetActiveSelf(_btnBuyWithCreditsGo, true);
            NGUITools.SetActiveSelf(_btnBuyWithBlackDollarsGo, true);
            NGUITools.SetActiveSelf(_btnBuyWithCombatPointsGo.gameObject, true);
            NGUITools.SetActiveSelf(_btnBuyWithRewardPointsGo.gameObject, true);
        }

        // The terraforming button is hidden on Earth and shown on every other planet, for owned
        // and unowned classes alike. This line needs dialogContext.planet to be non-null.
        NGUITools.SetActiveSelf(showTerraformingView.gameObject, !dialogContext.planet.IsEarth);

        // Reposition the buttons now that visibility could have changed
        buttonGrid.Reposition();
    }

    /// <summary>
    /// Picks one of three colors. A class not sold for the currency gets
    /// notPurchasableWithCurrencyColor, one sold and affordable gets canPurchaseWithCurrencyColor,
    /// and one sold but too expensive gets canNotAffordColor. The normal, hover and pressed colors
    /// are written only when at least one of them differs from the target, so the call made on
    /// every frame does nothing once they match. Example: credits are accepted and the balance
    /// drops below the cost; the next frame recolors all three and sets Normal, and later frames
    /// skip.
    /// </summary>
    private void SetCurrencyButtonState(bool isBuyable, bool canPurchase, SBUIButton button,
                                        SBUIButtonComponent btnBorderComponent)
    {
        if (isBuyable)
        {
            if (canPurchase)
            {
                if (!(btnBorderComponent.normal.color == canPurchaseWithCurrencyColor &&
                      btnBorderComponent.hover.color == canPurchaseWithCurrencyColor &&
                      btnBorderComponent.pressed.color == canPurchaseWithCurrencyColor))
                {
                    btnBorderComponent.normal.color = canPurchaseWithCurrencyColor;
                    btnBorderComponent.hover.color = canPurchaseWithCurrencyColor;
                    btnBorderComponent.pressed.color = canPurchaseWithCurrencyColor;
                    // Puts the button back into State.Normal right after its state colors are
                    // reassigned.
                    button.SetState(SBUIButtonComponent.State.Normal);
                }
            }
            else
            {
                if (!(btnBorderComponent.normal.color == canNotAffordColor &&
                      btnBorderComponent.hover.color == canNotAffordColor &&
                      btnBorderComponent.pressed.color == canNotAffordColor))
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
            if (!(btnBorderComponent.normal.color == notPurchasableWithCurrencyColor &&
                  btnBorderComponent.hover.color == notPurchasableWithCurrencyColor &&
                  btnBorderComponent.pressed.color == notPurchasableWithCurrencyColor))
            {
                btnBorderComponent.normal.color = notPurchasableWithCurrencyColor;
                btnBorderComponent.hover.color = notPurchasableWithCurrencyColor;
                btnBorderComponent.pressed.color = notPurchasableWithCurrencyColor;
                button.SetState(SBUIButtonComponent.State.Normal);
            }
        }
    }

    void Update()
    {
        // Polling: without a game state nothing refreshes; with one, the whole refresh runs on
        // every frame, including button visibility and grid repositioning.
        if (TibProxy.gameState != null)
        {
            UpdateVisuals();
        }
    }
}
