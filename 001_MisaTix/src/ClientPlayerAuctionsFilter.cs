using System.Collections.Generic;
using System.Linq;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Unity;

/// <summary>
/// Selects the auctions linked to one player, either as owner or as current bidder.
/// </summary>
public class ClientPlayerAuctionsFilter : IAuctionFilter
{
    public enum AuctionRole { Bidder = 0, Owner = 1 }

    public AuctionRole playerRole { get; private set; }
    public ClientPlayer player { get; private set; }

    public string formattedName
    {
        get
        {
            if (player == null)
            {
                return "Player is null";
            }

            // The current player is recognised by reference against gameState.MyPlayer.
            if (player == TibProxy.gameState.MyPlayer)
            {
                return "MY POSTED AUCTIONS";
            }

            return player.Name + "'s POSTED AUCTIONS";
        }
    }

    public ClientPlayerAuctionsFilter(ClientPlayer clientPlayer, AuctionRole role)
    {
        player = clientPlayer;
        playerRole = role;
    }

    public IEnumerable<ClientAuction> GetFilteredAuctions(IEnumerable<ClientAuction> auctions)
    {
        // With no player the result is null, not an empty sequence. This includes the state after
        // ResetFilter.
        if (player == null)
        {
            return null;
        }

        // Alias for readability.
        // We "own" the auction if we are the Owner.
        // We "own" the bid if we are the bidder.
        var isOwner = playerRole == AuctionRole.Owner;

        // Return the auctions which I either own or have opposing bids on
        return auctions.Where(i => isOwner ? i.Owner == player : i.Bidder == player)
                        .OrderBy(i => i.Time.RemainingMS);
    }

    public void ResetFilter()
    {
        player = null;
    }
}
