/*
 * Extension methods that turn item enum values into display text and icon resource tags. Each
 * rarity maps to a fixed NGUI colour tag. Named classes go through Words to become title case,
 * harvester names only swap underscores for spaces, and computer, weapon, storage and engine
 * classes print a word plus their integer value. Icon tags join a prefix with the enum's integer
 * value, and armor also adds its EP.
 */
using System.Globalization;

namespace MisaTix.Library.Items
{
    public static class Extensions
    {
        /// <summary>
        /// NGUI colour tag for a rarity; the caller closes it with "[-]".
        /// </summary>
        public static string GetMarkup(this ItemRarity rarity)
        {
            // COMMON, NullRarity and any value cast from a byte outside the listed cases all reach
            // default and get white.
            switch (rarity)
            {
                case ItemRarity.UNCOMMON:
                    return "[00ff00]";
                case ItemRarity.RARE:
                    return "[0088ff]";
                case ItemRarity.ULTRA_RARE:
                    return "[aa44ff]";
                case ItemRarity.LEGENDARY:
                    return "[ff8800]";
                case ItemRarity.PRECURSOR:
                    return "[ffdd44]";
                case ItemRarity.ULTIMATE:
                    return "[ff2222]";
                case ItemRarity.ASTRONOMICAL:
                    return "[44ffff]";
                case ItemRarity.Mission:
                    return "[ffff00]";
                default:
                    return "[ffffff]";
            }
        }

        public static string Name(this ItemRarity rarity)
        {
            // Without this check NullRarity would go through Words and display as "Nullrarity"; it
            // yields an empty string instead.
            return rarity == ItemRarity.NullRarity ? string.Empty : Words(rarity.ToString());
        }

        public static string Name(this ArmorClass armorClass)
        {
            return Words(armorClass.ToString());
        }

        /// <summary>
        /// Family then variant, e.g. "LCD V3".
        /// </summary>
        public static string Name(this HarvesterClass harvesterClass)
        {
            return harvesterClass.ToString().Replace('_', ' ');
        }

        public static string Name(this SpecialClass specialClass)
        {
            return Words(specialClass.ToString());
        }

        public static string Name(this ComputerClass computerClass)
        {
            // The integer value is what shows: class 3 gives "Computer 3".
            return "Computer " + (int)computerClass;
        }

        public static string Name(this WeaponClass weaponClass)
        {
            return "Weapon " + (int)weaponClass;
        }

        public static string Name(this StorageClass storageClass)
        {
            return "Storage " + (int)storageClass;
        }

        public static string Name(this EngineClass engineClass)
        {
            return "Engine " + (int)engineClass;
        }

        public static string IconTag(this ArmorClass armorClass, sbyte ep)
        {
            // Armor icons vary with both class and EP: class 2 with EP 5 gives "armor_2_5".
            return "armor_" + (int)armorClass + "_" + ep;
        }

        public static string IconTag(this HarvesterClass harvesterClass)
        {
            return "harvester_" + (int)harvesterClass;
        }

        public static string IconTag(this SpecialClass specialClass)
        {
            return "special_" + (int)specialClass;
        }

        /// <summary>
        /// "ULTRA_RARE" becomes "Ultra Rare".
        /// </summary>
        internal static string Words(string name)
        {
            // Lowercasing first matters, because ToTitleCase leaves words that are all capitals
            // unchanged, so "RARE" would stay "RARE" without it.
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(name.Replace('_', ' ').ToLowerInvariant());
        }
    }
}
