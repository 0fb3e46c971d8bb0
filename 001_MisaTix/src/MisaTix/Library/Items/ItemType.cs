namespace MisaTix.Library.Items
{
    /// <summary>
    /// Item kinds, the first byte of an encoded item, and the ship's equipment slots.
    /// </summary>
    public enum ItemType
    {
        NullItem = sbyte.MinValue,
        Unset = -1,
        Weapon = 0,
        Armor,
        Storage,
        Harvester,
        Engine,
        Computer,
        Special,
        PrimaryWeapon,
        SecondaryWeapon,
        Generator,
        Shield,
        Scanner,
        Personal
    }
}
