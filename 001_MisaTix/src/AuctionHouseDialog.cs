/*
 * Auction house dialog that switches between an item listing view and a filter view, keeping at
 * most one of them shown through _currentView. Opening it starts on the watch-list listing. The
 * filter view's submit puts a new filter in the shared context and calls ShowFilteredItemListing.
 */
using MisaTix.Unity.UI;

public class AuctionHouseDialog : DialogBase<AuctionHouseDialogContext>
{
    public DialogViewBase itemListingView;

    public DialogViewBase auctionFilterView;

    public UILabel title;

    public UILabel subTitle;

    private DialogViewBase _currentView;

    public void ShowFilterView()
    {
        // Hides the previous view first so that only one view is visible.
        if (_currentView != null)
        {
            _currentView.Hide();
        }

        _currentView = auctionFilterView;
        _currentView.Show();
    }

    public void ShowFilteredItemListing()
    {
        if (_currentView != null)
        {
            _currentView.Hide();
        }

        _currentView = itemListingView;
        _currentView.Show();
        
    }

    protected override AuctionHouseDialogContext CreateContext()
    {
        return new AuctionHouseDialogContext(this);
    }

    protected override void OnUnRegisterEventHandlers()
    {
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        // Both views start inactive, so nothing shows until OnShow picks one.
        NGUITools.SetActiveSelf(itemListingView.gameObject, false);
        NGUITools.SetActiveSelf(auctionFilterView.gameObject, false);
    }

    protected override void OnShow()
    {
        base.OnShow();
        auctionFilterView.Hide();
        // Every opening resets to the watch list, discarding any earlier type and rarity filter.
        context.filter = new MyWatchListFilter();
        ShowFilteredItemListing();
    }

    protected override void OnHide()
    {
        base.OnHide();
        auctionFilterView.Hide();
        itemListingView.Hide();
    }
}
