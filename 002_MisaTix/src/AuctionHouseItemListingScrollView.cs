/// <summary>
/// Ties the pooled scroll view base to auction cell infos so it can be used as a component.
/// </summary>
public class AuctionHouseItemListingScrollView : PooledScrollViewBase<AuctionHouseItemCellInfo>
{
}
