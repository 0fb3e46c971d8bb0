/*
 * Weapon equipment whose credit value, EP cost, damage modifier and hit chance are derived on
 * demand from class, base EP and rarity. Write appends class and EP after the base fields, the
 * Append methods build the tooltip text, and CanUpgrade decides which engineering actions
 * WeaponCache may then perform.
 */
using System.Text;

namespace MisaTix.Library.Items
{
    /// <summary>
    /// Ranked weapon: value and EP cost follow armor, damage and hit grow with rank and rarity.
    /// </summary>
    public class WeaponItem : EquipmentItem
    {
        private readonly WeaponClass _class;
        private readonly sbyte _baseEp;

        protected internal WeaponItem(WeaponClass weaponClass, sbyte baseEp, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = weaponClass;
            _baseEp = baseEp;
        }

        public WeaponClass Class
        {
            get { return _class; }
        }

        public sbyte BaseEP
        {
            get { return _baseEp; }
        }

        public override ItemType Type
        {
            get { return ItemType.Weapon; }
        }

        public override int MaxCreditValue
        {
            get
            {
                int r = (int)Rarity;
                // For Common, EP 10 gives 1200 + 500 = 1700. At rarity 2 with EP 10 the result is
                // 8 * 2400 + 10 * 200 = 21200.
                if (Rarity == ItemRarity.COMMON)
                {
                    return 1200 + _baseEp * 50;
                }
                return r * r * r * 2400 + _baseEp * 100 * r;
            }
        }

        /// <summary>
        /// Base EP less one per rarity step above Common, never below 0: EP 5 at rarity 3 costs 3.
        /// </summary>
        public override int EPCost
        {
            get
            {
                // A high rarity can drive the result negative, and that case is clamped: EP 5 at
                // ASTRONOMICAL (8) gives 5 - 8 + 1 = -2, which becomes 0.
                int ep = _baseEp - (int)Rarity + 1;
                return ep >= 0 ? ep : 0;
            }
        }

        public override string IconTag
        {
            get { return "weapon_" + (int)_class; }
        }

        public override float OutgoingDamageMod
        {
            // EP 5 at rarity 3 gives 0.08.
            get { return (_baseEp + (int)Rarity) * 0.01f; }
        }

        public override float HitChance
        {
            // The hit chance is the rarity's integer alone, e.g. 3 for RARE, and base EP plays no
            // part.
            get { return (int)Rarity; }
        }

        public override void Write(IByteBuffer output)
        {
            // Class then EP, the order WeaponCache.Get reads them after the flags.
            base.Write(output);
            output.Write((sbyte)_class);
            output.Write(_baseEp);
        }

        public override void AppendName(StringBuilder sb)
        {
            sb.Append(_class.Name());
            sb.Append(" ");
            // The base EP serves directly as the index for the rank numeral in Util.NUMERALS.
            sb.Append(Util.NUMERALS[_baseEp]);
        }

        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Weapon");
        }

        public override void AppendDescription(StringBuilder sb)
        {
            sb.Append("Primary or Secondary Weapon");
        }

        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            return WeaponCache.GetUpgrade(type, this);
        }

        public override bool CanUpgrade(EngineeringType type)
        {
            // Items at Common or below by integer value, including Mission and NullRarity, allow
            // no engineering at all.
            if (Rarity <= ItemRarity.COMMON)
            {
                return false;
            }
            switch (type)
            {
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.REPAIR:
                    // Both ends are excluded: durability 1 or lower, and 100 or higher, cannot be
                    // repaired.
                    return Durability > 1 && Durability < 100;
                case EngineeringType.RANK_UP:
                    return _baseEp < 30;
                case EngineeringType.RANK_DOWN:
                    // This looks at the cost, not the base EP: at rarity 4 a base EP of 4 costs 1
                    // and is refused.
                    return EPCost > 1;
                case EngineeringType.RARITY:
                    // Rarity steps stop once an item is ULTIMATE (7).
                    return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND:
                    return NoDrop;
            }
            // Engineering types without a case here are never allowed.
            return false;
        }
    }
}
