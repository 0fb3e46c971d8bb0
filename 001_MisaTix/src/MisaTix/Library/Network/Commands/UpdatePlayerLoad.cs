/*
 * Reads the ids of the local player and that player's ship, then logs in with them. If the ship is
 * unknown it is created and registered first, so OnLogin always receives a non-null ship.
 */
using MisaTix.Library.Client;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Network.Commands
{
	public class UpdatePlayerLoad : Command
	{
		private readonly int _myPlayerId;
		private readonly int _myShipId;

		protected internal UpdatePlayerLoad( IByteBuffer input )
		{
			_myPlayerId = input.GetInt();
			_myShipId = input.GetInt();
		}

		public override void Execute( GameState state )
		{
			ClientPlayer player = state.Players.Get( _myPlayerId );
			Ship myShip = state.Entities.Get<Ship>( _myShipId );
			if ( myShip == null )
			{
				myShip = new Ship( state, _myShipId );
				state.Entities.Add( myShip );
			}
			state.OnLogin( player, myShip );
		}
	}
}
