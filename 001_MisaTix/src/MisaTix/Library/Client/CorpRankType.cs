namespace MisaTix.Library.Client
{
    /// <summary>
    /// A player's rank, cast from the byte the server sends; higher values outrank lower ones.
    /// </summary>
    public enum CorpRankType
    {
        Recruit,
        Member,
        Officer,
        Super,
        Leader,
        CEO
    }
}
