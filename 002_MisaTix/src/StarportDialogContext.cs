using System;
using MisaTix.Library;
using MisaTix.Library.Entities;

/// <summary>
/// What the starport dialog's pages share: the player's ship, the starport, and the amounts of
/// each resource the ship can buy or sell there, read live from the ship and the bank.
/// </summary>
public class StarportDialogContext : DialogContextBase<StarportDialog>
{
    public StarportDialogContext(StarportDialog dialog) : base(dialog)
    {
    }

    public Ship ship { get; set; }

    public StarPort starport { get; set; }

    /// <summary>
    /// The hold each resource has on the ship.
    /// </summary>
    public int shipCargoSpace { get { return ship.CargoSpace; } }

    public int shipMetals { get { return ship.Metals; } }
    public int shipOrganics { get { return ship.Organics; } }
    public int shipGas { get { return ship.Gas; } }
    public int shipRadioactives { get { return ship.Radioactives; } }
    public int shipDarkmatter { get { return ship.DarkMatter; } }

    public int maxBuyMetals { get { return MaxBuy(ResourceType.Metal, shipMetals); } }
    public int halfBuyMetals { get { return maxBuyMetals / 2; } }
    public int maxSellMetals { get { return shipMetals; } }
    public int halfSellMetals { get { return shipMetals / 2; } }

    public int maxBuyOrganics { get { return MaxBuy(ResourceType.Organic, shipOrganics); } }
    public int halfBuyOrganics { get { return maxBuyOrganics / 2; } }
    public int maxSellOrganics { get { return shipOrganics; } }
    public int halfSellOrganics { get { return shipOrganics / 2; } }

    public int maxBuyGas { get { return MaxBuy(ResourceType.Gas, shipGas); } }
    public int halfBuyGas { get { return maxBuyGas / 2; } }
    public int maxSellGas { get { return shipGas; } }
    public int halfSellGas { get { return shipGas / 2; } }

    public int maxBuyRadioactives { get { return MaxBuy(ResourceType.Radioactives, shipRadioactives); } }
    public int halfBuyRadioactives { get { return maxBuyRadioactives / 2; } }
    public int maxSellRadioactives { get { return shipRadioactives; } }
    public int halfSellRadioactives { get { return shipRadioactives / 2; } }

    public int maxBuyDarkmatter { get { return MaxBuy(ResourceType.DarkMatter, shipDarkmatter); } }
    public int halfBuyDarkmatter { get { return maxBuyDarkmatter / 2; } }
    public int maxSellDarkmatter { get { return shipDarkmatter; } }
    public int halfSellDarkmatter { get { return shipDarkmatter / 2; } }

    /// <summary>
    /// The free hold for the resource, cut to what the bank's credits pay for; never below 0.
    /// </summary>
    private int MaxBuy(ResourceType type, int current)
    {
        int affordable = ship.State.Bank.Credits / type.BuyCost(1);
        return Math.Max(0, Math.Min(shipCargoSpace - current, affordable));
    }

    public override void Reset()
    {
        ship = null;
        starport = null;
    }
}
