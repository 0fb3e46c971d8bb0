using System.Collections.Generic;
using System.Linq;
using MisaTix.Library.Client;

/// <summary>
/// The auctions the player watches, soonest-ending first.
/// </summary>
public class MyWatchListFilter : IAuctionFilter
{
    public string formattedName
    {
        get { return "MY WATCH LIST"; }
    }

    public IEnumerable<ClientAuction> GetFilteredAuctions(IEnumerable<ClientAuction> auctions)
    {
        return auctions.Where(i => i.IsWatched).OrderBy(i => i.Time.RemainingMS);
    }
}
