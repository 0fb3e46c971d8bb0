/*
 * Reads a packet holding an entity id and a list of equipment, then makes that list the inventory
 * of the entity. The item count is one byte read as unsigned, so a list holds 0 to 255 entries,
 * and any entry the item reader returns as null is left out. Execute sets the list on a starport,
 * ship or garrison and raises an inventory-changed event with the same list instance.
 */
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;

namespace MisaTix.Library.Network.Commands
{
	public class UpdateEntityInventory : Command
	{
		private readonly int _sourceId;
		private readonly System.Collections.Generic.List<EquipmentItem> _items;

		protected internal UpdateEntityInventory( IByteBuffer input )
		{
			_sourceId = input.GetInt();
			// Masking with 0xFF reads the count as unsigned, so a byte of −1 means 255 items.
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
			Entity from = state.Entities.Get<Entity>( _sourceId );
			// Entity types other than these three keep their inventory, but the event below is
			// still raised.
			switch ( from.Type )
			{
				case EntityType.Starport:
					( ( StarPort ) from ).Inventory = _items;
					break;
				case EntityType.Ship:
					( ( Ship ) from ).Inventory = _items;
					break;
				case EntityType.Garrison:
					( ( Garrison ) from ).Inventory = _items;
					break;
			}
			state.UI.Show( new InventoryChangedEventArgs( state, from, _items ) );
		}
	}
}
