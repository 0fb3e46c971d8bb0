using UnityEngine;

/// <summary>
/// The auction house's listing: one pooled row per auction the dialog's filter picks, rebuilt when
/// the picked auctions change. The dialog's subtitle names the filter.
/// </summary>
public class AuctionHouseItemListingView : DialogViewBase<AuctionHouseDialogContext>
{
    public AuctionHouseItemListingScrollView scrollView;
    public Transform prefAuctionItemCell;

    private AuctionHouseItemListingScrollViewContext _viewContext;
    private AuctionHouseItemCellInfoCollection _cellInfos;

    public override void Show()
    {
        base.Show();
        if (_viewContext == null)
        {
            _viewContext = new AuctionHouseItemListingScrollViewContext(mDialogContext);
            _cellInfos = new AuctionHouseItemCellInfoCollection(prefAuctionItemCell)
            {
                scrollViewContext = _viewContext
            };
            scrollView.data = _cellInfos;
        }
        RefreshListing();
    }

    private void Update()
    {
        if (_viewContext != null && _viewContext.hasChanged)
        {
            RefreshListing();
        }
    }

    /// <summary>
    /// Rows are rebuilt from scratch; a bound row keeps its own details text current.
    /// </summary>
    private void RefreshListing()
    {
        _cellInfos.Clear();
        foreach (var auction in _viewContext.items)
        {
            _cellInfos.Add(new AuctionHouseItemCellInfo(prefAuctionItemCell, auction));
        }

        if (_viewContext.filter != null && mDialogContext.dialog.subTitle != null)
        {
            mDialogContext.dialog.subTitle.text = _viewContext.filter.formattedName;
        }
    }
}
