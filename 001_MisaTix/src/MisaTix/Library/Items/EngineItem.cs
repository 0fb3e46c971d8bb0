/*
 * Engine equipment with no class rank: rarity alone sets its value, EP cost, move-time cut and
 * evasion. It writes its class after the shared fields and gets repaired or rarer copies from
 * EngineCache.
 */
using System.Text;

namespace MisaTix.Library.Items
{
    /// <summary>
    /// Engine without rank: higher rarity moves faster, evades more and costs less EP.
    /// </summary>
    public class EngineItem : EquipmentItem
    {
        private readonly EngineClass _class;

        protected internal EngineItem(EngineClass engineClass, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = engineClass;
        }

        public EngineClass Class
        {
            get { return _class; }
        }

        public override ItemType Type
        {
            get { return ItemType.Engine; }
        }

        /// <summary>
        /// Common is a flat 2000, otherwise the cube of the rarity times 4000.
        /// </summary>
        public override int MaxCreditValue
        {
            get
            {
                int r = (int)Rarity;
                return Rarity == ItemRarity.COMMON ? 2000 : r * r * r * 4000;
            }
        }

        /// <summary>
        /// 2 up to Uncommon, 1 up to Legendary, then 0.
        /// </summary>
        public override int EPCost
        {
            get { return Rarity <= ItemRarity.UNCOMMON ? 2 : Rarity <= ItemRarity.LEGENDARY ? 1 : 0; }
        }

        public override string IconTag
        {
            get { return "engine_" + (int)_class; }
        }

        public override int MoveSpeedMSAdjust
        {
            // Each rarity step takes 500 ms off move time, so a value of 3 gives -1500, which is
            // listed as a pro because lower move time is better.
            get { return (int)Rarity * -500; }
        }

        public override float EvasionChance
        {
            // The rarity value is used directly as a percentage.
            get { return (int)Rarity; }
        }

        public override void Write(IByteBuffer output)
        {
            base.Write(output);
            // The class byte comes last, the order in which EngineCache.Get reads it back.
            output.Write((sbyte)_class);
        }

        public override void AppendName(StringBuilder sb)
        {
            sb.Append(_class.Name());
        }

        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Engine");
        }

        public override void AppendDescription(StringBuilder sb)
        {
            // Negates the adjustment and converts it to seconds, so -1500 ms prints as 1.5s faster
            // movement.
            sb.Append(-MoveSpeedMSAdjust / 1000f);
            sb.Append("s faster movement");
        }

        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            // EngineCache returns an interned item only for REPAIR (+10, capped at 100) and
            // RARITY; DECONSTRUCT and UNBIND pass CanUpgrade but give null, so their engineering
            // cost is 0.
            return EngineCache.GetUpgrade(type, this);
        }

        public override bool CanUpgrade(EngineeringType type)
        {
            // Common and lower engines take no engineering action.
            if (Rarity <= ItemRarity.COMMON)
            {
                return false;
            }
            switch (type)
            {
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.REPAIR:
                    // Only durabilities 2 to 99 qualify for repair.
                    return Durability > 1 && Durability < 100;
                case EngineeringType.RARITY:
                    // Rarity steps stop at Ultimate.
                    return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND:
                    return NoDrop;
            }
            // Engines have no class steps, so CLASS_UP and CLASS_DOWN fall through to false.
            return false;
        }
    }
}
