/*
 * Shares SpecialItem instances, so every request with the same class, required ship, rarity,
 * durability and binding flags gets back the one object created the first time. Get(IByteBuffer)
 * decodes those fields from a buffer and passes them to the keyed Get. The keyed Get holds a lock
 * on the shared tree while it walks four dictionary levels down to a four-slot binding array,
 * creating missing levels and the item on first use. GetUpgrade checks CanUpgrade, derives the
 * changed field and returns the cached item for the new combination.
 */
using System.Collections.Generic;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Items
{
    public static class SpecialCache
    {
        /// <summary>
        /// Nested by special class, then required ship, then rarity, then durability; the leaf
        /// array holds one item per combination of the two binding flags, and entries are only ever
        /// added.
        /// </summary>
        private static readonly Dictionary<SpecialClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>>> _cache =
            new Dictionary<SpecialClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>>>();

        public static SpecialItem Get(IByteBuffer input)
        {
            // Fields are read in a fixed order: rarity, durability, the no-drop flag, an optional
            // bind-on-equip flag, then class and ship. Changing the order misaligns every read
            // after it.
            var rarity = (ItemRarity) input.Get();
            sbyte durability = input.Get();

            var noDrop = input.GetBool();
            // The bind-on-equip byte is present only when no-drop is false; when no-drop is true
            // nothing is consumed and the flag becomes false, so this path never reaches binding
            // slot 0.
            var bindOnEquip = !noDrop && input.GetBool();

            var specialtype = (SpecialClass) input.Get();

            var ship = (ShipClass) input.Get();

            return Get( specialtype, ship, rarity, durability, noDrop, bindOnEquip );
        }

        public static SpecialItem Get( SpecialClass type, ShipClass ship, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
		{
			Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>> shipBySpecial;
			Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>> rarityByShip;
			Dictionary<sbyte, SpecialItem[]> durabilityByRarity;
			SpecialItem[] bindingByDurability;
			int bindingIndex;
			SpecialItem item;
			// One lock covers both lookup and insertion, so two threads asking for the same
			// combination cannot each create and store a different instance.
			lock (_cache)
			{
				if (!_cache.TryGetValue(type, out shipBySpecial))
				{
					shipBySpecial = new Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>>();
					_cache[type] = shipBySpecial;
				}

				if (!shipBySpecial.TryGetValue(ship, out rarityByShip))
				{
					rarityByShip = shipBySpecial[ship] = new Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>();
				}

				if (!rarityByShip.TryGetValue(rarity, out durabilityByRarity))
				{
					durabilityByRarity = rarityByShip[rarity] = new Dictionary<sbyte, SpecialItem[]>();
				}

				if (!durabilityByRarity.TryGetValue(durability, out bindingByDurability))
				{
					bindingByDurability = durabilityByRarity[durability] = new SpecialItem[4];
				}

				int bindingIndex1;
				// Slot mapping: no-drop with bind-on-equip is 0, no-drop alone is 1, bind-on-equip
				// alone is 2, neither is 3.
				if (!noDrop)
				{
				    bindingIndex1 = bindOnEquip ? 2 : 3;
				}
				else
				    bindingIndex1 = bindOnEquip ? 0 : 1;
				bindingIndex = bindingIndex1;

				item = bindingByDurability[bindingIndex];
				if (item == null)
				{
					bindingByDurability[bindingIndex] = item = new SpecialItem(type, ship, rarity, durability, noDrop, bindOnEquip);
				}
			}
			return item;
		}

        public static SpecialItem GetUpgrade(EngineeringType type, SpecialItem item)
        {
            // Returns null without building anything when the item refuses this engineering type.
            if (!item.CanUpgrade(type)) return null;

            switch (type)
            {
                case EngineeringType.REPAIR:
                    // Repair adds 10 durability capped at 100: 45 becomes 55, and 95 becomes 100
                    // rather than 105.
                    return Get( item.Class, item.RequiredShip, item.Rarity, (sbyte)(item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop,
                               item.BindOnEquip );
                case EngineeringType.CLASS_UP:
                    // Steps the required ship to the next ShipClass integer value; CanUpgrade only
                    // allows this below ENKI, and CLASS_DOWN only above OTIS.
                    return Get( item.Class, (ShipClass)((int)item.RequiredShip + 1), item.Rarity, item.Durability, item.NoDrop,
                               item.BindOnEquip );
                case EngineeringType.CLASS_DOWN:
                    return Get( item.Class, (ShipClass)((int)item.RequiredShip - 1), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                case EngineeringType.RARITY:
                    return Get( item.Class, item.RequiredShip, (ItemRarity)((int)item.Rarity + 1), item.Durability, item.NoDrop, item.BindOnEquip );
            }
            // Engineering types with no case above, including ones CanUpgrade accepts such as
            // DECONSTRUCT and UNBIND, end here with null.
            return null;
        }
    }
}
