namespace MisaTix.Library.Items
{
    /// <summary>
    /// Stats use the integer value, and "Rarity + 1" steps to the next rarity.
    /// </summary>
    public enum ItemRarity
    {
        NullRarity = sbyte.MinValue,
        Mission = 0,
        COMMON = 1,
        UNCOMMON = 2,
        RARE = 3,
        ULTRA_RARE = 4,
        LEGENDARY = 5,
        PRECURSOR = 6,
        ULTIMATE = 7,
        ASTRONOMICAL = 8
    }
}
