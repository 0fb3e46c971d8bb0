namespace MisaTix.Library
{
    /// <summary>
    /// How an entity or player stands to the own player; the server sends it as an sbyte.
    /// </summary>
    public enum RelationType
    {
        SELF,
        FRIEND,
        Neutral,
        Enemy,
        OwnedByEnemy
    }
}
