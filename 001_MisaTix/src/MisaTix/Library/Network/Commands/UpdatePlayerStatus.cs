/*
 * Reads a player's corporation id, online flag and corporation rank, and applies them to the
 * client player. The corporation is looked up again by id on every update. An online-status event
 * is raised only when the flag actually changes.
 */
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Items;

namespace MisaTix.Library.Network.Commands
{
	public class UpdatePlayerStatus : Command
	{
		private readonly int _id;
		private readonly short _corpId;
		private readonly bool _online;
		private readonly CorpRankType _rank;

		protected internal UpdatePlayerStatus( IByteBuffer input )
		{
			_id = input.GetInt();
			_corpId = input.GetShort();
			_online = input.GetBool();
			_rank = ( CorpRankType ) input.Get();
		}

		public override void Execute( Client.GameState state )
		{
			ClientPlayer p = state.Players.Get( _id );
			// The old value is saved before Online is overwritten, because it is needed for the
			// comparison below.
			bool oldOnline = p.Online;
			p.MyCorporation = state.Corporations.Get( _corpId );
			p.Online = _online;
			p.Rank = _rank;
			// The condition equals oldOnline != _online, so repeated packets with the same status
			// raise no event.
			if ( ( oldOnline && ! _online ) || ( ! oldOnline && _online ) )
			{
				state.UI.Show( new PlayerOnlineStatusChangedEventArgs( state, p, _online ) );
			}
		}
	}
}
