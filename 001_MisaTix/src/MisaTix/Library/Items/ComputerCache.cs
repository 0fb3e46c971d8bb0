/*
 * Keeps one shared ComputerItem instance for each combination of computer class, required ship
 * class, rarity, durability and the two binding flags. Packets are read by Get(IByteBuffer), and
 * GetUpgrade works out the values after an engineering action; both obtain their instance from the
 * same locked, four-level dictionary. Missing levels are created during the lookup, so the cache
 * only grows. The four-slot array at the bottom level is indexed by the noDrop and bindOnEquip
 * flags in the same way as the armor cache.
 */
using System.Collections.Generic;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Items
{
	public static class ComputerCache
	{
		private static readonly Dictionary<ComputerClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>>> _cache = new Dictionary<ComputerClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>>>();

		public static ComputerItem Get( IByteBuffer input )
		{
			ItemRarity rarity = ( ItemRarity ) input.Get();
			sbyte durability = input.Get();
			bool noDrop = input.GetBool();
			// The bind-on-equip byte is present only when noDrop is false, so bindOnEquip is
			// always false for no-drop items read here.
			bool bindOnEquip = ( ! noDrop && input.GetBool() );
			ComputerClass itemClass = ( ComputerClass ) ( int ) input.Get();
			// The last two bytes are the computer class and then the ship class it requires; they
			// are the keys for the first two levels of the cache.
			ShipClass shipClass = ( ShipClass ) input.Get();
			return Get(itemClass, shipClass, rarity, durability, noDrop, bindOnEquip);
		}

		public static ComputerItem Get( ComputerClass type, ShipClass ship, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
		{
			// Holding the lock for the whole lookup makes get-or-create atomic, so equal arguments
			// always receive the same instance.
			lock ( _cache )
			{
				Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>> classCache;
				if ( ! _cache.TryGetValue( type, out classCache ) )
				{
					classCache = new Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>>();
					_cache[type] = classCache;
				}
				Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>> rarityCache;
				if ( ! classCache.TryGetValue( ship, out rarityCache ) )
				{
					rarityCache = classCache[ship] = new Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>();
				}
				Dictionary<sbyte, ComputerItem[]> durabilityCache;
				if ( ! rarityCache.TryGetValue( rarity, out durabilityCache ) )
				{
					durabilityCache = rarityCache[rarity] = new Dictionary<sbyte, ComputerItem[]>();
				}
				ComputerItem[] item;
				if ( ! durabilityCache.TryGetValue( durability, out item ) )
				{
					item = durabilityCache[durability] = new ComputerItem[4];
				}

				// Slot order is no-drop+bind 0, no-drop only 1, bind only 2, neither 3.
				int index = noDrop ? ( bindOnEquip ? 0 : 1 ) : ( bindOnEquip ? 2 : 3 );

				ComputerItem r = item[index];
				if ( r == null )
				{
					item[index] = r = new ComputerItem( type, ship, rarity, durability, noDrop, bindOnEquip );
				}
				return r;
			}
		}

		public static ComputerItem GetUpgrade( EngineeringType type, ComputerItem item )
		{
			// ComputerItem.CanUpgrade decides whether the action is allowed; when it refuses, null
			// is returned without touching the cache.
			if ( ! item.CanUpgrade( type ) )
			{
				return null;
			}
			switch ( type )
			{
				case EngineeringType.REPAIR:
				{
					// Durability is raised by 10 and capped at 100, so 93 becomes 100.
					sbyte durability = item.Durability + 10 >= 100 ? ( sbyte ) 100 : ( sbyte ) ( item.Durability + 10 );
					return Get( item.Class, item.RequiredShip, item.Rarity, durability, item.NoDrop, item.BindOnEquip );
				}
				case EngineeringType.CLASS_UP:
					// Class changes move the required ship one step along the ShipClass enum
					// through arithmetic on its underlying value.
					return Get( item.Class, item.RequiredShip + 1, item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
				case EngineeringType.CLASS_DOWN:
					return Get( item.Class, item.RequiredShip - 1, item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
				case EngineeringType.RARITY:
					return Get( item.Class, item.RequiredShip, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip );
			}
			// Any allowed action without a case here returns null.
			return null;
		}
	}
}
