namespace MisaTix.Library.Entities
{
    /// <summary>
    /// Cast from the planet's class byte; the value sets its EP and the ships it can build.
    /// </summary>
    public enum PlanetClass
    {
    }
}
