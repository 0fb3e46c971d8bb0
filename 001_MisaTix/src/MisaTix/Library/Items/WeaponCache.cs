/*
 * Interns weapon items, so that each distinct mix of class, base EP, rarity, durability and the
 * two drop/bind flags maps to one shared WeaponItem. A nested dictionary chain keyed by class, EP,
 * rarity and durability ends in a four-slot array indexed by the flag pair, and all levels are
 * created lazily. Items come from a byte buffer, from explicit values, or from an existing item
 * plus an engineering operation, and every path ends in the locked lookup of the explicit Get.
 */
using System.Collections.Generic;

namespace MisaTix.Library.Items
{
    public static class WeaponCache
    {
        /// <summary>
        /// Shared by all callers and only touched inside lock(_cache); no entry is ever removed, so
        /// it grows with each new combination requested.
        /// </summary>
        private static readonly
            Dictionary<WeaponClass,
                Dictionary<sbyte,
                    Dictionary<ItemRarity,
                        Dictionary<sbyte,
                            WeaponItem[]>>>>
            _cache = new
                Dictionary<WeaponClass,
                    Dictionary<sbyte,
                        Dictionary<ItemRarity,
                            Dictionary<sbyte,
                                WeaponItem[]>>>>();

        public static WeaponItem Get(IByteBuffer input)
        {
            ItemRarity rarity = (ItemRarity) input.Get();
            sbyte durability = input.Get();
            bool noDrop = input.GetBool();
            // The bind flag sits in the stream only when noDrop is false; otherwise the second
            // GetBool call is skipped by short-circuiting and bindOnEquip is false, so the field
            // order here must match the writer.
            bool bindOnEquip = !noDrop && input.GetBool();
            var wepClass = (WeaponClass) input.Get();
            sbyte baseEP = input.Get();

            return Get(wepClass, baseEP, rarity, durability, noDrop, bindOnEquip);
        }

        public static WeaponItem Get(WeaponClass type, sbyte ep, ItemRarity rarity, sbyte durability, bool noDrop,
            bool bindOnEquip)
        {
            WeaponItem weapon = null;

            lock (_cache)
            {
                Dictionary<sbyte,
                        Dictionary<ItemRarity,
                            Dictionary<sbyte,
                                WeaponItem[]>>>
                    byEp;

                if (!_cache.TryGetValue(type, out byEp))
                {
                    _cache[type] =
                        byEp = new
                            Dictionary<sbyte,
                                Dictionary<ItemRarity,
                                    Dictionary<sbyte,
                                        WeaponItem[]>>>();
                }

                Dictionary<ItemRarity,
                        Dictionary<sbyte,
                            WeaponItem[]>>
                    byRarity;

                if (!byEp.TryGetValue(ep, out byRarity))
                {
                    byRarity = byEp[ep] =
                        new
                            Dictionary<ItemRarity,
                                Dictionary<sbyte,
                                    WeaponItem[]>>();
                }

                Dictionary<sbyte,
                    WeaponItem[]>
                    byDurability;

                if (!byRarity.TryGetValue(rarity, out byDurability))
                {
                    byDurability = byRarity[rarity] = new Dictionary<sbyte, WeaponItem[]>();
                }

                WeaponItem[] slots;

                if (!byDurability.TryGetValue(durability, out slots))
                {
                    // One slot for each of the four noDrop/bindOnEquip combinations.
                    slots = byDurability[durability] = new WeaponItem[4];
                }

                int key;

                // Slot mapping: (noDrop false, bind true) is 2, (false, false) is 3, (true, true)
                // is 0, (true, false) is 1; the buffer overload never produces slot 0.
                if (!noDrop)
                {
                    key = bindOnEquip ? 2 : 3;
                }
                else if (bindOnEquip)
                {
                    key = 0;
                }
                else
                {
                    key = 1;
                }

                weapon = slots[key];

                // Creating the item inside the lock means two threads asking for the same values
                // get the same reference.
                if (weapon == null)
                {
                    slots[key] = weapon = new WeaponItem(type, ep, rarity, durability, noDrop, bindOnEquip);
                }
            }

            return weapon;
        }

        public static WeaponItem GetUpgrade(EngineeringType type, WeaponItem item)
        {
            // Null is returned both when CanUpgrade refuses and for an engineering type the switch
            // does not handle.
            if (!item.CanUpgrade(type))
            {
                return null;
            }

            switch (type)
            {
                case EngineeringType.REPAIR:
                    // Adds 10 durability capped at 100, so 95 becomes 100 and 40 becomes 50; the
                    // result is another cached instance, not a change to item.
                    return Get(item.Class, item.BaseEP, item.Rarity, (sbyte) ((item.Durability + 10 >= 100
                        ? 100
                        : item.Durability + 10)), item.NoDrop, item.BindOnEquip);
                case EngineeringType.RANK_UP:
                    // Rank changes shift base EP by exactly one in either direction.
                    return Get(item.Class, (sbyte) (item.BaseEP + 1), item.Rarity, item.Durability, item.NoDrop,
                        item.BindOnEquip);
                case EngineeringType.RANK_DOWN:
                    return Get(item.Class, (sbyte) (item.BaseEP - 1), item.Rarity, item.Durability, item.NoDrop,
                        item.BindOnEquip);
                case EngineeringType.RARITY:
                    // Steps rarity to the enum value whose underlying number is one higher.
                    return Get(item.Class, item.BaseEP, (ItemRarity) (item.Rarity + 1), item.Durability, item.NoDrop,
                        item.BindOnEquip);
                default:
                    return null;
            }
        }
    }
}
