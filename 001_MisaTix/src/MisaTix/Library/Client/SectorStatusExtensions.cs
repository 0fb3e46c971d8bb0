namespace MisaTix.Library.Client
{
    public static class SectorStatusExtensions
    {
        /// <summary>
        /// Engagements run against a clock, so their sector updates carry the remaining time.
        /// </summary>
        public static bool HasStatusTimer(this SectorStatus status)
        {
            return status == SectorStatus.PirateEngaged || status == SectorStatus.ImperialEngaged;
        }
    }
}
