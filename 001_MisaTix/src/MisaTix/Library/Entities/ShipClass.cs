namespace MisaTix.Library.Entities
{
    /// <summary>
    /// Ship classes 0..18, sent as an sbyte; 0..17 unlock in order and step class-bound
    /// equipment from OTIS up to ENKI. The code names only some of the classes.
    /// </summary>
    public enum ShipClass
    {
        None = sbyte.MinValue,
        OTIS = 0,
        ENKI = 17,
        GebeckLots = 18,
        Count = 19,
        Misc,
        Bounty,
        Specter,
        NotYetChosen
    }
}
