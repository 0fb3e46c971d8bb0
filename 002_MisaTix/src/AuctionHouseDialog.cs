/*
 * Auction house dialog that switches between a filter view and an item-listing view, keeping at
 * most one as the current view. Opening the dialog resets the shared context filter to the
 * watch-list filter and shows the listing; hiding closes both views.
 */
using MisaTix.Unity.UI;
using UnityEngine;

public class AuctionHouseDialog : DialogBase<AuctionHouseDialogContext>
{
	public DialogViewBase itemListingView;

	public DialogViewBase auctionFilterView;

	public UILabel title;

	public UILabel subTitle;

	private DialogViewBase _currentView;

	public void ShowFilterView()
	{
		// The previous view is hidden before the swap, so only one stays visible.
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
		// Both views start inactive; OnShow decides which one appears.
		NGUITools.SetActiveSelf(itemListingView.gameObject, false);
		NGUITools.SetActiveSelf(auctionFilterView.gameObject, false);
	}

	protected override void OnShow()
	{
		base.OnShow();
		auctionFilterView.Hide();
		// The filter is replaced before the listing is shown, so each opening starts from the
		// watch list.
		base.context.filter = new MyWatchListFilter();
		ShowFilteredItemListing();
	}

	protected override void OnHide()
	{
		base.OnHide();
		auctionFilterView.Hide();
		itemListingView.Hide();
	}
}
