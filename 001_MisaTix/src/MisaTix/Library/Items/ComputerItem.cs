/*
 * Computer equipment tied to a required ship class, whose value, EP cost, hit chance and critical
 * chance are set by rarity. It writes its class and ship after the shared item fields, and hands
 * upgrades to ComputerCache.
 */
using System.Text;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Items
{
    /// <summary>
    /// Ship computer tied to a ship class; class steps move it to the next ship class.
    /// </summary>
    public class ComputerItem : EquipmentItem
    {
        private readonly ComputerClass _class;
        private readonly ShipClass _requiredShip;

        protected internal ComputerItem(ComputerClass computerClass, ShipClass requiredShip, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = computerClass;
            _requiredShip = requiredShip;
        }

        public ComputerClass Class
        {
            get { return _class; }
        }

        public ShipClass RequiredShip
        {
            get { return _requiredShip; }
        }

        public override ItemType Type
        {
            get { return ItemType.Computer; }
        }

        public override int MaxCreditValue
        {
            get
            {
                int r = (int)Rarity;
                // Common is a flat 2000; otherwise the rarity value is cubed and multiplied by
                // 4000, so a value of 3 gives 27 x 4000 = 108000.
                return Rarity == ItemRarity.COMMON ? 2000 : r * r * r * 4000;
            }
        }

        public override int EPCost
        {
            // 2 EP through Uncommon, 1 through Legendary, and 0 above that.
            get { return Rarity <= ItemRarity.UNCOMMON ? 2 : Rarity <= ItemRarity.LEGENDARY ? 1 : 0; }
        }

        public override string IconTag
        {
            get { return "computer_" + (int)_class; }
        }

        public override float HitChance
        {
            // This is already a percentage: a rarity value of 3 gives 6, which is listed as "+6%
            // Hit Chance".
            get { return (int)Rarity * 2f; }
        }

        public override float CriticalChance
        {
            get { return (int)Rarity; }
        }

        public override void Write(IByteBuffer output)
        {
            // Class then ship, the order ComputerCache.Get reads them after the flags.
            base.Write(output);
            output.Write((sbyte)_class);
            output.Write((sbyte)_requiredShip);
        }

        public override void AppendName(StringBuilder sb)
        {
            sb.Append(_class.Name());
        }

        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Computer");
        }

        public override void AppendDescription(StringBuilder sb)
        {
            sb.Append(_requiredShip.Name());
            sb.Append("-Class Ships");
        }

        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            // GetEngineeringCost prices the cache result against this item's own BlackDollar
            // value.
            return ComputerCache.GetUpgrade(type, this);
        }

        public override bool CanUpgrade(EngineeringType type)
        {
            // Common and lower items refuse every engineering action.
            if (Rarity <= ItemRarity.COMMON)
            {
                return false;
            }
            switch (type)
            {
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.REPAIR:
                    // Durability 1 and 100 are excluded, so only durabilities 2 to 99 can be
                    // repaired.
                    return Durability > 1 && Durability < 100;
                case EngineeringType.CLASS_UP:
                    // Class steps keep the required ship between OTIS (0) and ENKI (17).
                    return _requiredShip < ShipClass.ENKI;
                case EngineeringType.CLASS_DOWN:
                    return _requiredShip > ShipClass.OTIS;
                case EngineeringType.RARITY:
                    return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND:
                    // Only NoDrop items can be unbound.
                    return NoDrop;
            }
            // Any engineering type not listed above is refused.
            return false;
        }
    }
}
