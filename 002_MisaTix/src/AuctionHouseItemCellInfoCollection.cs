/*
 * Keeps auction cell infos in the pooled base collection, returns its inner list as the values,
 * and holds the cell prefab given at construction.
 */
using System.Collections.Generic;
using UnityEngine;

public class AuctionHouseItemCellInfoCollection : PooledScrollViewCellInfoCollectionBase<AuctionHouseItemCellInfo>
{
  public Transform prefAuctionItemCell;
  public AuctionHouseItemListingScrollViewContext scrollViewContext { get; set; }

  public AuctionHouseItemCellInfoCollection(Transform prefCell)
  {
    prefAuctionItemCell = prefCell;
  }

  protected override IEnumerable<AuctionHouseItemCellInfo> GetValues()
  {
    return mInfoList;
  }
}
