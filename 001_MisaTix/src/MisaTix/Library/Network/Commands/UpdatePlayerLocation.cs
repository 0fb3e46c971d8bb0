/*
 * Reads a player's sector position, or a marker that the position is hidden, and sets that
 * player's Location. A negative x means hidden, and then no y or rift bytes follow in the packet.
 * Otherwise x, y and a rift flag (any non-zero byte) pick the sector from the map.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
	public class UpdatePlayerLocation : Command
	{
		private readonly int _id;
		private readonly sbyte _x;
		private readonly sbyte _y;
		private readonly bool _rift;
		private readonly bool _hidden;

		protected internal UpdatePlayerLocation( IByteBuffer input )
		{
			_id = input.GetInt();
			_x = input.Get();
			if ( _x >= 0 )
			{
				_y = input.Get();
				_rift = input.Get() != 0;
				_hidden = false;
			}
			else
			{
				// When hidden, y is set to −128 and rift to false; Execute does not use them,
				// because a hidden location becomes null.
				_y = -128;
				_rift = false;
				_hidden = true;
			}
		}

		public override void Execute( GameState state )
		{
			state.Players.Get( _id ).Location = ( _hidden ? null : state.Map.Get( _rift, _x, _y ) );
		}
 	}
}
