/*
 * Reads the player's bank contents as a count of up to 255 followed by that many items, skipping
 * any item the reader returns as null. Execute replaces the bank with that list and then raises a
 * bank-changed event carrying the same list.
 */
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Items;

namespace MisaTix.Library.Network.Commands
{
	public class UpdatePlayerBank : Command
	{
		private readonly System.Collections.Generic.List<EquipmentItem> _items;

		protected internal UpdatePlayerBank( IByteBuffer input )
		{
			// The count byte is masked to its unsigned value, so it ranges from 0 to 255.
			int itemCount = input.Get() & 0xFF;
			_items = new System.Collections.Generic.List<EquipmentItem>( itemCount );
			for ( int i = 0; i < itemCount; i++ )
			{
				EquipmentItem item = EquipmentItem.Execute( input );
				if ( item != null )
				{
					_items.Add( item );
				}
			}
		}

		public override void Execute( GameState state )
		{
			state.Bank.Set( _items );
			state.UI.Show( new BankChangedEventArgs( state, _items ) );
		}
	}
}
