/*
 * Four NPC ranks, valued 0 to 3 from NORMAL to DREAD.
 */
namespace MisaTix.Library.Entities
{
    public enum NpcLevel
    {
        NORMAL,
        ELITE,
        BOSS,
        DREAD
    }
}
