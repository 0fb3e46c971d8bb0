namespace MisaTix.Library
{
    /// <summary>
    /// Engineering actions on an item, sent to the server as an sbyte.
    /// </summary>
    public enum EngineeringType
    {
        None = -1,
        REPAIR,
        RANK_UP,
        RANK_DOWN,
        CLASS_UP,
        CLASS_DOWN,
        RARITY,
        DECONSTRUCT,
        UNBIND
    }
}
