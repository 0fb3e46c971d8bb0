/*
 * Reads one player's combat record, an int id followed by five shorts for kills, deaths, garrison
 * kills, garrison defends and PvP rating, then an int bounty. Execute copies these onto the client
 * player with that id. The short fields limit each count to 32767.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
	public class UpdatePlayerStats : Command
	{
		private readonly int _id;
		private readonly short _kills;
		private readonly short _deaths;
		private readonly short _garrisonKills;
		private readonly short _garrisonDefends;
		private readonly short _pvpRating;
		private readonly int _bounty;

		protected internal UpdatePlayerStats( IByteBuffer input )
		{
			_id = input.GetInt();
			_kills = input.GetShort();
			_deaths = input.GetShort();
			_garrisonKills = input.GetShort();
			_garrisonDefends = input.GetShort();
			_pvpRating = input.GetShort();
			_bounty = input.GetInt();
		}

		public override void Execute( GameState state )
		{
			ClientPlayer p = state.Players.Get( _id );
			p.Kills = _kills;
			p.Deaths = _deaths;
			p.GarrisonKills = _garrisonKills;
			p.GarrisonDefends = _garrisonDefends;
			p.PvpRating = _pvpRating;
			p.Bounty = _bounty;
		}
	}
}
