/*
 * Holds the auction row cell infos for the pooled scroll view, keeps the cell prefab passed to the
 * constructor, and enumerates the base class's mInfoList.
 */
using System.Collections.Generic;
using UnityEngine;

public class AuctionHouseItemCellInfoCollection : PooledScrollViewCellInfoCollectionBase<AuctionHouseItemCellInfo>
{
	#region Public Members
    public AuctionHouseItemListingScrollViewContext scrollViewContext { get; set; }
	public Transform prefAuctionItemCell;
	#endregion

	#region Constructors
	public AuctionHouseItemCellInfoCollection(Transform prefCell)
	{
		prefAuctionItemCell = prefCell;
	}
    #endregion

	#region Layout Implementation
	/// <summary>
	/// Returns the base list itself, in stored order.
	/// </summary>
	protected override IEnumerable<AuctionHouseItemCellInfo> GetValues()
	{
		return mInfoList;
	}
	#endregion
}
