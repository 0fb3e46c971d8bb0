using System.Collections.Generic;
using System.Linq;
using MisaTix.Library.Client;
using MisaTix.Library.Items;

/// <summary>
/// The auctions of items of one type and one rarity, soonest-ending first.
/// </summary>
public class TypeRarityFilter : IAuctionFilter
{
    public ItemRarity rarity { get; set; }

    public ItemType type { get; set; }

    /// <summary>
    /// For example "ULTRA RARE WEAPON AUCTIONS".
    /// </summary>
    public string formattedName
    {
        get { return string.Format("{0} {1} AUCTIONS", rarity.Name(), type).ToUpperInvariant(); }
    }

    public IEnumerable<ClientAuction> GetFilteredAuctions(IEnumerable<ClientAuction> auctions)
    {
        return auctions
            .Where(i => i.Item != null && i.Item.Type == type && i.Item.Rarity == rarity)
            .OrderBy(i => i.Time.RemainingMS);
    }
}
