/*
 * Keeps one shared ArmorItem instance for each combination of class, EP, rarity, durability and
 * the two binding flags, so repeated requests with equal values return the same object. Items come
 * from a packet read by Get(IByteBuffer), or from GetUpgrade, which turns an engineering action
 * into a changed set of values and looks them up through the same nested dictionaries. Each lookup
 * creates any missing level on the way down, and all of that is done while holding a lock on the
 * static cache.
 */
using System.Collections.Generic;

namespace MisaTix.Library.Items
{
	public static class ArmorCache
	{
		private static readonly Dictionary<ArmorClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>>> _cache = new Dictionary<ArmorClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>>>();

		/// <summary>
		/// Reads the fields in the order the wire format sends them; the trailing class and EP
		/// bytes are the ones ArmorItem.Write adds after the base fields.
		/// </summary>
		public static ArmorItem Get( IByteBuffer input )
		{
			ItemRarity rarity = ( ItemRarity ) input.Get();
			sbyte durability = input.Get();
			bool noDrop = input.GetBool();
			// The bind-on-equip byte is read only when noDrop is false, so a no-drop item arrives
			// with one byte fewer and bindOnEquip is always false on this path.
			bool bindOnEquip = ( ! noDrop && input.GetBool() );
			ArmorClass armorClass = ( ArmorClass ) ( int ) input.Get();
			sbyte ep = input.Get();
			return Get(armorClass, ep, rarity, durability, noDrop, bindOnEquip);
		}

		public static ArmorItem Get( ArmorClass type, sbyte ep, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
		{
			// The whole walk and insert runs under one lock, so two threads asking for the same
			// values cannot each create their own instance.
			lock ( _cache )
			{
				Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>> epCache;
				if ( ! _cache.TryGetValue( type, out epCache ) )
				{
					epCache = new Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>>();
					_cache[type] = epCache;
				}
				Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>> rarityCache;
				if ( ! epCache.TryGetValue( ep, out rarityCache ) )
				{
					rarityCache = epCache[ep] = new Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>();
				}
				Dictionary<sbyte, ArmorItem[]> durabilityCache;
				if ( ! rarityCache.TryGetValue( rarity, out durabilityCache ) )
				{
					durabilityCache = rarityCache[rarity] = new Dictionary<sbyte, ArmorItem[]>();
				}
				ArmorItem[] item;
				if ( ! durabilityCache.TryGetValue( durability, out item ) )
				{
					item = durabilityCache[durability] = new ArmorItem[4];
				}

				// Maps the two flags to one of the four array slots: (true,true)→0,
				// (true,false)→1, (false,true)→2, (false,false)→3; slot 0 can only be filled
				// through a direct call, because the buffer reader never passes both as true.
				int index = noDrop ? ( bindOnEquip ? 0 : 1 ) : ( bindOnEquip ? 2 : 3 );

				ArmorItem r = item[index];
				if ( r == null )
				{
					item[index] = r = new ArmorItem( type, ep, rarity, durability, noDrop, bindOnEquip );
				}
				return r;
			}
		}

		public static ArmorItem GetUpgrade( EngineeringType type, ArmorItem item )
		{
			// CanUpgrade is checked first, so every case below can assume the action is allowed
			// for this item.
			if ( ! item.CanUpgrade( type ) )
			{
				return null;
			}
			switch ( type )
			{
				case EngineeringType.REPAIR:
				{
					// Repair adds 10 and caps the result at 100; 95 becomes 100 and 40 becomes 50,
					// and the sum is taken as an int so it cannot wrap before the comparison.
					sbyte durability = item.Durability + 10 >= 100 ? ( sbyte ) 100 : ( sbyte ) ( item.Durability + 10 );
					return Get( item.Class, item.BaseEP, item.Rarity, durability, item.NoDrop, item.BindOnEquip );
				}
				case EngineeringType.RANK_UP:
					return Get( item.Class, ( sbyte ) ( item.BaseEP + 1 ), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
				case EngineeringType.RANK_DOWN:
					return Get( item.Class, ( sbyte ) ( item.BaseEP - 1 ), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
				case EngineeringType.RARITY:
					return Get( item.Class, item.BaseEP, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip );
			}
			// Actions that pass CanUpgrade but have no case here, such as DECONSTRUCT and UNBIND,
			// return null.
			return null;
		}
	}
}
