namespace MisaTix.Library.Entities
{
    /// <summary>
    /// Cast from the NPC's class byte; the code names only the immobile classes.
    /// </summary>
    public enum NpcClass
    {
        Hive,
        Stronghold,
        SeedWorld
    }
}
