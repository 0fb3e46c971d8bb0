using System.Collections.Generic;
using MisaTix.Library.Client;

/// <summary>
/// Picks and orders the auctions the auction house lists, and names the listing.
/// </summary>
public interface IAuctionFilter
{
    string formattedName { get; }

    IEnumerable<ClientAuction> GetFilteredAuctions(IEnumerable<ClientAuction> auctions);
}
