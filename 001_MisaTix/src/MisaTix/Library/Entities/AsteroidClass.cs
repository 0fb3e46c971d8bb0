namespace MisaTix.Library.Entities
{
    /// <summary>
    /// Cast from the sector's asteroid byte; four of each kind: rock, metal, ice, radioactive,
    /// dark matter.
    /// </summary>
    public enum AsteroidClass
    {
        None = sbyte.MinValue,
        N = 0,
        Ni,
        Fe,
        Nife,
        Si,
        Siox,
        Sife,
        Sinife,
        H,
        Hd,
        Hh,
        Hhd,
        U,
        Ud,
        Ux,
        Uxd,
        X,
        Xd,
        Xx,
        Xxd
    }
}
