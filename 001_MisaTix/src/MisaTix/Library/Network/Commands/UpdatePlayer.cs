/*
 * Reads a player's name, id, hardcore flag and ship skin from a packet and applies them to the
 * matching client player. Seven trailing bytes are read and dropped so the buffer is positioned at
 * the next command.
 */
namespace MisaTix.Library.Network.Commands
{
	public class UpdatePlayer : Command
	{
		private readonly string _name;
		private readonly int _id;
		private readonly bool _hardcore;
		private readonly sbyte _shipSkin;

		protected internal UpdatePlayer( IByteBuffer input )
		{
			_name = input.GetString();
			_id = input.GetInt();
			_hardcore = input.GetBool();
			_shipSkin = input.Get();

			//Read ignore
			input.Get();
			input.Get();
			input.Get();
			input.Get();
			input.Get();
			input.Get();
			input.Get();
		}

		public override void Execute( Client.GameState state )
		{
			Client.ClientPlayer p = state.Players.Get( _id );
			p.SetName( _name );
			p.Hardcore = _hardcore;
			p.ShipSkin = _shipSkin;

		}
	}
}
