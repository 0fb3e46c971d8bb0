/*
 * Interns harvester items, so each mix of class, rarity, durability and the two flags maps to one
 * shared instance. Instances are built on first request inside a lock over nested dictionaries.
 * The buffer overload reads the fields in wire order and hands them to the main lookup. The
 * upgrade method derives a new mix from an existing item and fetches it through the same cache.
 */
using System.Collections.Generic;

namespace MisaTix.Library.Items {
    public static class HarvesterCache {
        private static readonly Dictionary<HarvesterClass, Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>>> _cache = new Dictionary<HarvesterClass, Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>>>();

        public static HarvesterItem Get(IByteBuffer input) {
            var rarity = (ItemRarity) input.Get();
            var durability = (sbyte) input.Get();
            var noDrop = input.GetBool();
            // Bind-on-equip is read only when noDrop is false, so a no-drop item consumes one less
            // byte and gets false.
            var bindOnEquip = !noDrop && input.GetBool();

            // The class byte comes last on the wire, after the flags.
            return Get((HarvesterClass) input.Get(), rarity, durability, noDrop, bindOnEquip);
        }

        public static HarvesterItem Get(HarvesterClass type, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip) {
            lock (_cache) {
                Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>> typeDict;
                if (!_cache.TryGetValue(type, out typeDict)) {
                    typeDict = new Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>>();
                    _cache[type] = typeDict;
                }

                Dictionary<sbyte, HarvesterItem[]> rarityDict;
                if (!typeDict.TryGetValue(rarity, out rarityDict)) {
                    rarityDict = typeDict[rarity] = new Dictionary<sbyte, HarvesterItem[]>();
                }

                HarvesterItem[] durabilityDict;
                if (!rarityDict.TryGetValue(durability, out durabilityDict)) {
                    durabilityDict = rarityDict[durability] = new HarvesterItem[4];
                }

                // Each flag pair gets its own slot in the four-entry array; for example, noDrop
                // true with bindOnEquip false gives slot 1.
                var i = noDrop ? bindOnEquip ? 0 : 1 : bindOnEquip ? 2 : 3;

                HarvesterItem item = durabilityDict[i];
                if (item == null) {
                    durabilityDict[i] = item = new HarvesterItem(type, rarity, durability, noDrop, bindOnEquip);
                }

                return item;
            }
        }

        public static HarvesterItem GetUpgrade(EngineeringType type, HarvesterItem item) {
            if (!item.CanUpgrade(type)) {
                return null;
            }

            switch (type) {
                case EngineeringType.REPAIR:
                    // Repair adds 10 durability, capped at 100: 95 becomes 100 and 40 becomes 50.
                    return Get(item.Class, item.Rarity, (sbyte) (item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop, item.BindOnEquip);
                case EngineeringType.RARITY:
                    return Get(item.Class, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip);
                default:
                    return null;

            }
        }
    }
}
