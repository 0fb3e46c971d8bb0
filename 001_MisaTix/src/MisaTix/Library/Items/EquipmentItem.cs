using System;
using System.Text;

namespace MisaTix.Library.Items
{
    /// <summary>
    /// Base of every item: the shared state, the stats each kind overrides, and the values,
    /// texts and engineering costs derived from them.
    /// </summary>
    public abstract class EquipmentItem
    {
        private readonly ItemRarity _rarity;
        private readonly sbyte _durability;
        private readonly bool _noDrop;
        private readonly bool _bindOnEquip;

        protected EquipmentItem(ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
        {
            _rarity = rarity;
            _durability = durability;
            _noDrop = noDrop;
            _bindOnEquip = bindOnEquip;
        }

        public ItemRarity Rarity
        {
            get { return _rarity; }
        }

        /// <summary>
        /// 1 to 100; the values scale with it.
        /// </summary>
        public sbyte Durability
        {
            get { return _durability; }
        }

        public bool NoDrop
        {
            get { return _noDrop; }
        }

        public bool BindOnEquip
        {
            get { return _bindOnEquip; }
        }

        public abstract ItemType Type { get; }
        public abstract int MaxCreditValue { get; }
        public abstract int EPCost { get; }
        public abstract string IconTag { get; }

        public abstract void AppendName(StringBuilder sb);
        public abstract void AppendSubTitle(StringBuilder sb);
        public abstract void AppendDescription(StringBuilder sb);
        public abstract EquipmentItem GetUpgrade(EngineeringType type);
        public abstract bool CanUpgrade(EngineeringType type);

        public virtual int EPBonus { get { return 0; } }
        public virtual int MoveSpeedMSAdjust { get { return 0; } }
        public virtual int MaxHullBonus { get { return 0; } }
        public virtual int ResourceCapacity { get { return 0; } }
        public virtual int StunDurationMSAdjust { get { return 0; } }
        public virtual float MetalRepairMod { get { return 0f; } }
        public virtual float OutgoingDamageMod { get { return 0f; } }
        public virtual float IncomingDamageMod { get { return 0f; } }
        public virtual float CriticalDamageMod { get { return 0f; } }
        public virtual float CriticalChance { get { return 0f; } }
        public virtual float EvasionChance { get { return 0f; } }
        public virtual float SplashChance { get { return 0f; } }
        public virtual float GrappleChance { get { return 0f; } }
        public virtual float StunChance { get { return 0f; } }
        public virtual float HitChance { get { return 0f; } }
        public virtual float StunResist { get { return 0f; } }
        public virtual float GrappleResist { get { return 0f; } }
        public virtual float CriticalResist { get { return 0f; } }
        public virtual float SplashResist { get { return 0f; } }
        public virtual float XpMod { get { return 0f; } }

        /// <summary>
        /// Only a worn item can be repaired.
        /// </summary>
        public virtual bool CanBeRepaired
        {
            get { return _durability < 100; }
        }

        /// <summary>
        /// Credit value at the current durability: 50 durability halves MaxCreditValue.
        /// </summary>
        public int ActualCreditValue
        {
            get { return (int)((long)MaxCreditValue * _durability / 100); }
        }

        /// <summary>
        /// One BlackDollar is worth ten credits.
        /// </summary>
        public int ActualBlackDollarValue
        {
            get { return ActualCreditValue / 10; }
        }

        /// <summary>
        /// A starport pays half the credit value.
        /// </summary>
        public int StarPortSellValue
        {
            get { return ActualCreditValue / 2; }
        }

        /// <summary>
        /// Posting an auction costs 5% of the credit value.
        /// </summary>
        public int AuctionPostCost
        {
            get { return ActualCreditValue / 20; }
        }

        /// <summary>
        /// Only items above Common can be auctioned; NoDrop is checked by the callers.
        /// </summary>
        public bool CanAuction
        {
            get { return _rarity > ItemRarity.COMMON; }
        }

        public ItemIcon Icon
        {
            get { return new ItemIcon(IconTag); }
        }

        /// <summary>
        /// Rarity and name, e.g. "Rare Titanium Hull V".
        /// </summary>
        public string LongName
        {
            get
            {
                StringBuilder sb = new StringBuilder(50);
                sb.Append(_rarity.Name());
                sb.Append(" ");
                AppendName(sb);
                return sb.ToString();
            }
        }

        public string Pros
        {
            get
            {
                StringBuilder pros = new StringBuilder(200);
                AppendProsAndCons(pros, new StringBuilder(200));
                return pros.ToString();
            }
        }

        public string Cons
        {
            get
            {
                StringBuilder cons = new StringBuilder(200);
                AppendProsAndCons(new StringBuilder(200), cons);
                return cons.ToString();
            }
        }

        /// <summary>
        /// One line per non-zero stat, e.g. "+5% Hit Chance", to pros when it helps and to cons
        /// when it hurts. Lines are joined by "\n".
        /// </summary>
        public void AppendProsAndCons(StringBuilder pros, StringBuilder cons)
        {
            AppendStat(pros, cons, EPBonus, "", "EP", true);
            AppendStat(pros, cons, MaxHullBonus, "", "Max Hull", true);
            AppendStat(pros, cons, ResourceCapacity, "", "Resource Capacity", true);
            AppendStat(pros, cons, MoveSpeedMSAdjust, "ms", "Move Time", false);
            AppendStat(pros, cons, StunDurationMSAdjust, "ms", "Stun Duration", true);
            AppendStat(pros, cons, MetalRepairMod * 100f, "%", "Metal Repair", true);
            AppendStat(pros, cons, OutgoingDamageMod * 100f, "%", "Damage Dealt", true);
            AppendStat(pros, cons, IncomingDamageMod * 100f, "%", "Damage Taken", false);
            AppendStat(pros, cons, CriticalDamageMod * 100f, "%", "Critical Damage", true);
            AppendStat(pros, cons, HitChance, "%", "Hit Chance", true);
            AppendStat(pros, cons, CriticalChance, "%", "Critical Chance", true);
            AppendStat(pros, cons, EvasionChance, "%", "Evasion Chance", true);
            AppendStat(pros, cons, SplashChance, "%", "Splash Chance", true);
            AppendStat(pros, cons, GrappleChance, "%", "Grapple Chance", true);
            AppendStat(pros, cons, StunChance, "%", "Stun Chance", true);
            AppendStat(pros, cons, StunResist, "%", "Stun Resist", true);
            AppendStat(pros, cons, GrappleResist, "%", "Grapple Resist", true);
            AppendStat(pros, cons, CriticalResist, "%", "Critical Resist", true);
            AppendStat(pros, cons, SplashResist, "%", "Splash Resist", true);
            AppendStat(pros, cons, XpMod * 100f, "%", "XP", true);
        }

        private static void AppendStat(StringBuilder pros, StringBuilder cons, float value, string unit, string label, bool higherIsBetter)
        {
            if (Math.Abs(value) < 0.005f)
            {
                return;
            }
            StringBuilder sb = (value > 0) == higherIsBetter ? pros : cons;
            if (sb.Length > 0)
            {
                sb.Append("\n");
            }
            sb.Append(value.ToString("+0.##;-0.##", System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(unit);
            sb.Append(" ");
            sb.Append(label);
        }

        /// <summary>
        /// BlackDollars for an engineering action: the change in BlackDollar value it makes, so
        /// a repair costs a tenth of that value. 0 when the action has no result item.
        /// </summary>
        public int GetEngineeringCost(EngineeringType type)
        {
            EquipmentItem upgrade = GetUpgrade(type);
            if (upgrade == null)
            {
                return 0;
            }
            return Math.Abs(upgrade.ActualBlackDollarValue - ActualBlackDollarValue);
        }

        /// <summary>
        /// Type byte, rarity, durability, noDrop, and bindOnEquip only when noDrop is false; the
        /// subclass then writes its class fields. Execute reads the same order back.
        /// </summary>
        public virtual void Write(IByteBuffer output)
        {
            output.Write((sbyte)Type);
            output.Write((sbyte)_rarity);
            output.Write(_durability);
            output.Write(_noDrop);
            if (!_noDrop)
            {
                output.Write(_bindOnEquip);
            }
        }

        /// <summary>
        /// Reads one item: its type byte, then the rest through that type's cache. An unknown type
        /// gives null.
        /// </summary>
        public static EquipmentItem Execute(IByteBuffer input)
        {
            switch ((ItemType)input.Get())
            {
                case ItemType.Weapon:
                    return WeaponCache.Get(input);
                case ItemType.Armor:
                    return ArmorCache.Get(input);
                case ItemType.Storage:
                    return StorageCache.Get(input);
                case ItemType.Harvester:
                    return HarvesterCache.Get(input);
                case ItemType.Engine:
                    return EngineCache.Get(input);
                case ItemType.Computer:
                    return ComputerCache.Get(input);
                case ItemType.Special:
                    return SpecialCache.Get(input);
                default:
                    return null;
            }
        }
    }
}
