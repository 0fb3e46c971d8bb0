/*
 * Four NPC factions, valued 0 to 3 in declaration order.
 */
namespace MisaTix.Library.Entities
{
    public enum NpcFaction
    {
        HETEROCLITE,
        PIRATE,
        WYRD,
        RIFT
    }
}
