/*
 * Filters auctions to those a given player owns or has bid on, ordered with the least time
 * remaining first, and supplies a heading for that list. Clearing the player turns the filter off.
 */
using System.Collections.Generic;
using System.Linq;
using MisaTix.Library.Client;
using MisaTix.Unity;
using MisaTix.Library;

public class ClientPlayerAuctionsFilter : IAuctionFilter
{
	public enum AuctionRole
	{
		Bidder,
		Owner
	};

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
			if (player == TibProxy.gameState.MyPlayer)
			{
				return "MY POSTED AUCTIONS";
			}
			return player.Name + "'s POSTED AUCTIONS";
		}
	}

	public ClientPlayerAuctionsFilter(ClientPlayer clientPlayer, AuctionRole role)
	{
		this.player = clientPlayer;
		this.playerRole = role;
	}

	public IEnumerable<ClientAuction> GetFilteredAuctions(IEnumerable<ClientAuction> auctions)
	{
		// Callers get null rather than an empty sequence once ResetFilter has run or when no
		// player was given.
		if (player == null)
		{
			return null;
		}
		if (playerRole == AuctionRole.Owner)
		{
			return auctions.Where(i => i.Owner == player).OrderBy(i => i.Time.RemainingMS);
		}
		return auctions.Where(i => i.Bidder == player).OrderBy(i => i.Time.RemainingMS);
	}

	public void ResetFilter()
	{
		player = null;
	}
}
