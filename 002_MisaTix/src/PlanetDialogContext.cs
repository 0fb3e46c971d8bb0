using MisaTix.Library.Entities;

/// <summary>
/// What the planet dialog's pages share: the planet, the ship class picked in the listing and
/// that class's prices.
/// </summary>
public class PlanetDialogContext : DialogContextBase<PlanetDialog>
{
    public PlanetDialogContext(PlanetDialog dialog) : base(dialog)
    {
        selectedShipClass = ShipClass.None;
    }

    public Planet planet { get; set; }

    public ShipClass selectedShipClass { get; set; }

    /// <summary>
    /// Written straight to the dialog's subtitle label.
    /// </summary>
    public string dialogSubtitleText
    {
        set
        {
            dialog.subtitle.text = value;
        }
    }

    public string selectedShipClassCreditCostText
    {
        get { return string.Format("{0:#,##0}", selectedShipClass.CreditCost()); }
    }

    public string selectedShipClassBlackDollarCost
    {
        get { return string.Format("{0:#,##0}", selectedShipClass.BlackDollarCost()); }
    }

    public string selectedShipClassRewardPointCost
    {
        get { return string.Format("{0:#,##0}", selectedShipClass.RewardPointCost()); }
    }

    public string selectedShipClassCombatPointCost
    {
        get { return string.Format("{0:#,##0}", selectedShipClass.CombatPointCost()); }
    }

    public override void Reset()
    {
        planet = null;
        selectedShipClass = ShipClass.None;
    }
}
