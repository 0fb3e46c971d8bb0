/*
 * Reads 19 one-byte flags about the player's ships and hands the array to state.Ships.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
	public class UpdatePlayerShips : Command
	{
		private readonly bool[] _bank = new bool[19];

		protected internal UpdatePlayerShips( IByteBuffer input )
		{
			for ( int i = 0; i < _bank.Length; i++ )
			{
				// The flag is inverted: a zero byte is stored as true.
				_bank[i] = input.Get() == 0;
			}
		}

		public override void Execute( GameState state )
		{
			state.Ships.Set( _bank );
		}
	}
}
