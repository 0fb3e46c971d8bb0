using System.Text;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
    public static class Extensions
    {
        private static readonly string[] AsteroidKinds = { "Rock", "Metal", "Ice", "Radioactive", "Dark Matter" };

        /// <summary>
        /// Named classes read as words, e.g. "Gebeck Lots"; the others as "Class 5".
        /// </summary>
        public static string Name(this ShipClass shipClass)
        {
            string name = shipClass.ToString();
            if (char.IsDigit(name[0]) || name[0] == '-')
            {
                return "Class " + name;
            }
            return Items.Extensions.Words(SplitWords(name));
        }

        /// <summary>
        /// Equipment for a class fits that class and its Wyrd equivalent.
        /// </summary>
        public static bool CanUseEquipment(this ShipClass required, ShipClass shipClass)
        {
            return shipClass == required || (shipClass != ShipClass.None && shipClass == required.GetWyrdEquiv());
        }

        /// <summary>
        /// The code names no Wyrd ship classes, so no class has an equivalent.
        /// </summary>
        public static ShipClass GetWyrdEquiv(this ShipClass shipClass)
        {
            return ShipClass.None;
        }

        /// <summary>
        /// The unlockable classes OTIS..ENKI sell for credits, BlackDollars, reward points or combat points.
        /// </summary>
        public static bool CanBuy(this ShipClass shipClass, CurrencyType currency)
        {
            return shipClass >= ShipClass.OTIS && shipClass <= ShipClass.ENKI;
        }

        /// <summary>
        /// 1000 BlackDollars per class step, starting at 1000 for OTIS.
        /// </summary>
        public static int BlackDollarCost(this ShipClass shipClass)
        {
            return 1000 * ((int)shipClass + 1);
        }

        /// <summary>
        /// Ten credits for each BlackDollar of the BlackDollar price.
        /// </summary>
        public static int CreditCost(this ShipClass shipClass)
        {
            return 10 * shipClass.BlackDollarCost();
        }

        /// <summary>
        /// One reward point for each ten BlackDollars of the BlackDollar price.
        /// </summary>
        public static int RewardPointCost(this ShipClass shipClass)
        {
            return shipClass.BlackDollarCost() / 10;
        }

        /// <summary>
        /// One combat point for each hundred BlackDollars of the BlackDollar price.
        /// </summary>
        public static int CombatPointCost(this ShipClass shipClass)
        {
            return shipClass.BlackDollarCost() / 100;
        }

        /// <summary>
        /// Hull of the bare class: 2000 plus 500 per class step.
        /// </summary>
        public static int BaseHull(this ShipClass shipClass)
        {
            return 2000 + 500 * (int)shipClass;
        }

        /// <summary>
        /// EquipPoints of the bare class: 10 plus one per class step.
        /// </summary>
        public static int BaseEP(this ShipClass shipClass)
        {
            return 10 + (int)shipClass;
        }

        public static string Name(this PlanetClass planetClass)
        {
            return "Class " + Numeral((int)planetClass + 1) + " Planet";
        }

        /// <summary>
        /// Progress one research unit gives; higher classes need more units.
        /// </summary>
        public static int ResearchUnitProgressValue(this PlanetClass planetClass)
        {
            return 100 / ((int)planetClass + 1);
        }

        /// <summary>
        /// A planet builds the unlockable ship classes up to its own class value.
        /// </summary>
        public static bool CanBuildShip(this PlanetClass planetClass, ShipClass shipClass)
        {
            return shipClass >= ShipClass.OTIS && shipClass <= ShipClass.ENKI && (int)shipClass <= (int)planetClass;
        }

        public static string Name(this NpcClass npcClass)
        {
            string name = npcClass.ToString();
            return char.IsDigit(name[0]) ? "Class " + name : Items.Extensions.Words(SplitWords(name));
        }

        /// <summary>
        /// Hives are Heteroclite, strongholds Pirate, seed worlds Wyrd; other classes unknown.
        /// </summary>
        public static NpcFaction Faction(this NpcClass npcClass)
        {
            switch (npcClass)
            {
                case NpcClass.Hive:
                    return NpcFaction.HETEROCLITE;
                case NpcClass.Stronghold:
                    return NpcFaction.PIRATE;
                case NpcClass.SeedWorld:
                    return NpcFaction.WYRD;
                default:
                    return (NpcFaction)(-1);
            }
        }

        /// <summary>
        /// Hull before the level multiplier: 1000 plus 500 per class value.
        /// </summary>
        public static int HullBase(this NpcClass npcClass, NpcLevel level)
        {
            return 1000 + 500 * (int)npcClass;
        }

        public static string Name(this NpcLevel level)
        {
            return Items.Extensions.Words(level.ToString());
        }

        public static string Name(this NpcFaction faction)
        {
            switch (faction)
            {
                case NpcFaction.HETEROCLITE:
                case NpcFaction.PIRATE:
                case NpcFaction.WYRD:
                case NpcFaction.RIFT:
                    return Items.Extensions.Words(faction.ToString());
                default:
                    return "Unknown";
            }
        }

        public static string Name(this TechnologyType tech)
        {
            return Items.Extensions.Words(SplitWords(tech.ToString()));
        }

        public static string Description(this TechnologyType tech)
        {
            switch (tech)
            {
                case TechnologyType.AdvancedDrones:
                    return "Doubles repair drone hull";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// "Rock", "Metal", "Ice", "Radioactive" or "Dark Matter", four classes each.
        /// </summary>
        internal static string Kind(this AsteroidClass asteroidClass)
        {
            int kind = (int)asteroidClass / 4;
            return kind >= 0 && kind < AsteroidKinds.Length ? AsteroidKinds[kind] : "Unknown";
        }

        /// <summary>
        /// "&lt;owner&gt;": the alliance, else the corporation, else the player, else "?Unknown".
        /// </summary>
        internal static string OwnerLabel(this PlayerCombatEntity entity)
        {
            StringBuilder sb = new StringBuilder(50);
            sb.Append("<");
            AppendOwner(entity, sb);
            sb.Append(">");
            return sb.ToString();
        }

        internal static void AppendOwner(this PlayerCombatEntity entity, StringBuilder sb)
        {
            if (entity.Alliance != null)
            {
                entity.Alliance.AppendName(sb, false);
            }
            else if (entity.Corporation != null)
            {
                entity.Corporation.AppendName(sb, false);
            }
            else if (entity.Player != null)
            {
                entity.Player.AppendName(sb, false);
            }
            else
            {
                sb.Append("?Unknown");
            }
        }

        private static string Numeral(int n)
        {
            return n < Util.NUMERALS.Length ? Util.NUMERALS[n] : n.ToString();
        }

        /// <summary>
        /// "GebeckLots" becomes "Gebeck Lots".
        /// </summary>
        private static string SplitWords(string name)
        {
            StringBuilder sb = new StringBuilder(name.Length + 4);
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && char.IsLower(name[i - 1]))
                {
                    sb.Append(' ');
                }
                sb.Append(name[i]);
            }
            return sb.ToString();
        }
    }
}
