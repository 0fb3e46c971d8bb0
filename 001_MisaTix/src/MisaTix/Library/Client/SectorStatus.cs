namespace MisaTix.Library.Client
{
    /// <summary>
    /// Cast from the sector status byte (0 to 99).
    /// </summary>
    public enum SectorStatus
    {
        Normal,
        Pirated,
        Altered,
        HeteroInvaded,
        PirateEngaged,
        ImperialEngaged
    }
}
