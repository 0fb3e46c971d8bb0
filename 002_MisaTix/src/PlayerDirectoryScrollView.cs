/// <summary>
/// Pooled scroll view for directory cell infos, adding nothing to its base.
/// </summary>
public class PlayerDirectoryScrollView : PooledScrollViewBase<PlayerDirectoryCellInfo>
{
}
