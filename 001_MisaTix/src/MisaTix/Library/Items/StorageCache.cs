/*
 * Shares StorageItem instances, keyed by storage class, base EP, rarity, durability and the two
 * binding flags. Get(IByteBuffer) decodes those values and hands them to the keyed Get. Under a
 * lock on the shared tree, the keyed Get finds or creates each dictionary level and the item in a
 * four-slot binding array. GetUpgrade asks the item whether the engineering type is allowed, then
 * derives the changed base EP, rarity or durability and returns the cached item for that
 * combination.
 */
using System.Collections.Generic;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Items
{
    public static class StorageCache
    {
        /// <summary>
        /// Levels are storage class, base EP, rarity and durability; the leaf array holds one item
        /// per binding-flag combination, and entries are only ever added.
        /// </summary>
        private static readonly Dictionary<StorageClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>> _cache =
            new Dictionary<StorageClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>>();

        public static StorageItem Get( IByteBuffer input )
        {
            var rarity=(ItemRarity)input.Get();
            sbyte durability = input.Get();

            var noDrop = input.GetBool();
            // The bind-on-equip byte is read only when no-drop is false, so a no-drop item decoded
            // here always has bind-on-equip false.
            var bindOnEquip = !noDrop && input.GetBool();

            var specialtype=(StorageClass)input.Get();
            // Base EP is the last field, read after the storage class.
            sbyte baseEp = input.Get();

            return Get( specialtype, baseEp, rarity, durability, noDrop, bindOnEquip);
        }

		public static StorageItem Get( StorageClass type, sbyte ep, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
		{
			Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>> shipBySpecial;
			Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>> rarityByShip;
			Dictionary<sbyte, StorageItem[]> durabilityByRarity;
			StorageItem[] bindingByDurability;
			int bindingIndex;
			StorageItem item;
			// The lock spans lookup and creation, so concurrent callers for one key receive the
			// same instance.
			lock (_cache)
			{
				if (!_cache.TryGetValue(type, out shipBySpecial))
				{
					shipBySpecial = new Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>();
					_cache[type] = shipBySpecial;
				}

				if (!shipBySpecial.TryGetValue(ep, out rarityByShip))
				{
					rarityByShip = shipBySpecial[ep] = new Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>();
				}

				if (!rarityByShip.TryGetValue(rarity, out durabilityByRarity))
				{
					durabilityByRarity = rarityByShip[rarity] = new Dictionary<sbyte, StorageItem[]>();
				}

				if (!durabilityByRarity.TryGetValue(durability, out bindingByDurability))
				{
					bindingByDurability = durabilityByRarity[durability] = new StorageItem[4];
				}

				int bindingIndex1;
				// Binding slots: 0 for no-drop with bind-on-equip, 1 for no-drop only, 2 for
				// bind-on-equip only, 3 for neither.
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
					bindingByDurability[bindingIndex] = item = new StorageItem(type, ep, rarity, durability, noDrop, bindOnEquip);
				}
			}
			return item;
		}

        public static StorageItem GetUpgrade( EngineeringType type, StorageItem item )
        {
            // StorageItem.CanUpgrade decides which engineering types are allowed; a refusal
            // returns null.
            if (!item.CanUpgrade(type)) return null;

            switch(type)
            {
                case EngineeringType.REPAIR:
                    // Repair adds 10 durability capped at 100: 50 becomes 60, and 92 becomes 100.
                    return Get( item.Class, item.BaseEP, item.Rarity, (sbyte)(item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop, 
                        item.BindOnEquip );
                case EngineeringType.RANK_UP:
                    // Rank changes move base EP by one, e.g. 3 becomes 4 or 2, leaving the other
                    // fields as they are.
                    return Get( item.Class, (sbyte) ( item.BaseEP + 1 ), item.Rarity, item.Durability, item.NoDrop, 
                        item.BindOnEquip );
                case EngineeringType.RANK_DOWN:
                    return Get( item.Class, (sbyte) ( item.BaseEP - 1 ), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                case EngineeringType.RARITY:
                    return Get( item.Class, item.BaseEP, (ItemRarity)((int)item.Rarity + 1), item.Durability, item.NoDrop, item.BindOnEquip );
            }
            // Engineering types without a case here return null even when CanUpgrade accepted
            // them.
            return null;
        }
    }
}
