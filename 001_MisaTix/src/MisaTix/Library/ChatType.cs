namespace MisaTix.Library
{
    /// <summary>
    /// Chat channels and event kinds; ChatDialog uses the names as channel keys.
    /// </summary>
    public enum ChatType
    {
        Sector,
        Corp,
        Alliance,
        Market,
        ServerWide,
        ServerEvents,
        Events,
        Personal,
        Win,
        Ascension,
        Stats,
        BattleReport,
        Quest,
        Dump,
        Experienced,
        logged
    }
}
