namespace MisaTix.Unity.Map
{
    /// <summary>
    /// Owner of tile sprite entries: gives the atlas their sprite names are chosen from.
    /// </summary>
    public interface ITileInfoProvider
    {
        UIAtlas mapAtlas { get; }
    }
}
