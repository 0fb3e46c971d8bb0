using System.Collections.Generic;

namespace MisaTix.Library.Items
{
    /// <summary>
    /// Interns engine items, so equal arguments return the same instance.
    /// </summary>
    public static class EngineCache
    {
        private static readonly Dictionary<(EngineClass, ItemRarity, sbyte, bool, bool), EngineItem> _cache = new Dictionary<(EngineClass, ItemRarity, sbyte, bool, bool), EngineItem>();

        /// <summary>
        /// Reads rarity, durability, noDrop, bindOnEquip (only when noDrop is false), then class.
        /// </summary>
        public static EngineItem Get(IByteBuffer input)
        {
            ItemRarity rarity = (ItemRarity)input.Get();
            sbyte durability = input.Get();
            bool noDrop = input.GetBool();
            bool bindOnEquip = !noDrop && input.GetBool();
            return Get((EngineClass)input.Get(), rarity, durability, noDrop, bindOnEquip);
        }

        public static EngineItem Get(EngineClass type, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
        {
            lock (_cache)
            {
                var key = (type, rarity, durability, noDrop, bindOnEquip);
                EngineItem item;
                if (!_cache.TryGetValue(key, out item))
                {
                    _cache[key] = item = new EngineItem(type, rarity, durability, noDrop, bindOnEquip);
                }
                return item;
            }
        }

        /// <summary>
        /// Null when the item cannot take this engineering type or the type has no result item.
        /// </summary>
        public static EngineItem GetUpgrade(EngineeringType type, EngineItem item)
        {
            if (!item.CanUpgrade(type))
            {
                return null;
            }
            switch (type)
            {
                case EngineeringType.REPAIR:
                    // Adds 10, capped at 100.
                    return Get(item.Class, item.Rarity, (sbyte)(item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop, item.BindOnEquip);
                case EngineeringType.RARITY:
                    return Get(item.Class, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip);
            }
            return null;
        }
    }
}
