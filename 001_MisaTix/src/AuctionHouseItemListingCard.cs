/*
 * Shows one auction as a scroll-view card, with its item texts, an auto-sized height and cancel,
 * bid and buyout buttons. InitializeCard sets the auction, fills the texts and sizes the card.
 * Refresh also loads the icon, sets the action bar and records the auction's change id. Each
 * frame, Update makes the children's active state match the root widget's visibility, colors the
 * border, and rebuilds the details and buttons when the auction's change id moves or when a
 * pending seller name changes. The pool callbacks clear the texts and buttons, and OnDespawned
 * restores the GameObject name that InitializeCard replaced.
 */
using Spellbook.Unity.SBUI;
using System;
using System.Linq;
using System.Text;
using MisaTix.Library.Client;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

[RequireComponent (typeof(UIWidget))]
[RequireComponent (typeof(UIDragScrollView))]
public class AuctionHouseItemListingCard : GeneralScrollViewCardBase
{
    #region Public Variables
    public string resourcePath = "items";

    public UITexture itemIcon;
    public UILabel title;
    public UILabel subTitle;
	public UILabel description;
	public UILabel itemPros;
	public UILabel itemCons;
	public UILabel equipPoints;
	public UILabel durability;
    public UILabel auctionDetails;
    public UIToggle watchToggle;
    public SBUIButton cancel;
    public SBUIButton bid;
    public SBUIButton buyoutCredits;
    public SBUIButton buyoutBlackDollars;
    public UISprite borderSprite;

    public UIGrid actionBarGrid;

    public int minHeight;
    #endregion

    #region Properties
    /// <summary>
    /// Returns -1 when no auction is assigned, as after OnDespawned.
    /// </summary>
    public int auctionId 
    {
        get
        {
            if (auction == null) return -1;
            return auction.ID;
        }
    }

    public ClientAuction auction { get; private set; }
    #endregion

    #region Public Callbacks
    /// <summary>
    /// Assumes auction is set. Recording LastChangeFlagID means Update skips the rebuild until the
    /// auction changes again.
    /// </summary>
    public override void Refresh()
    {
        LoadItemTexture();
        UpdateVisuals();
        UpdateActionBar();
        UpdateLayout();
        _lastChangedId = auction.LastChangeFlagID;
    }

    /// <summary>
    /// Registered on watchToggle in Awake. When InitializeCard sets the toggle to auction.IsWatched
    /// the values match, so this returns early.
    /// </summary>
    public void OnToggleWatch()
    {
        if(UIToggle.current == null || UIToggle.current != watchToggle || UIToggle.current.value == auction.IsWatched)
        {
            return;
        }
		this.LogD(string.Format("Setting Auction watch: {0}", UIToggle.current.value));
        auction.IsWatched = UIToggle.current.value;
    }

	public void OnItemDetailsClicked()
	{
		DialogManager.ShowDialog<ItemDetailsPopup>(auction.Item);
	}

	public void CancelAuction()
    {
        auction.DoCancel();
    }

    public void Bid()
    {
        auction.DoBid();
    }

    public void BuyoutCredits()
    {
        auction.DoBuyout(CurrencyType.Credits);
    }

    public void BuyoutBlackDollars()
    {
        auction.DoBuyout(CurrencyType.BlackDollars);
    }
    #endregion
    
    #region Public Methods
    /// <summary>
    /// Renames the GameObject after the item. OnSpawned saved the old name and OnDespawned puts it
    /// back. _lastChangedId is not set here, so after a despawn it is int.MinValue and the next
    /// Update rebuilds whenever the auction's change id differs.
    /// </summary>
    public virtual void InitializeCard(ClientAuction clientAuction)
    {
        auction = clientAuction;
        name = auction.Item.LongName;
        watchToggle.value = auction.IsWatched;

        UpdateVisuals();
        UpdateLayout();
    }
	#endregion

	#region Private Methods
	/// <summary>
	/// Builds each label's markup from the item, then refreshes the details text.
	/// </summary>
	private void UpdateVisuals()
	{
		
		var titleText = new StringBuilder(500);
		var subTitleText = new StringBuilder(500);
        var descriptionText = new StringBuilder(500);
        var itemProsText = new StringBuilder(500);
		var itemConsText = new StringBuilder(500);

        auction.Item.AppendName(titleText);
        Markup.GetNGUI(titleText);
        title.text = titleText.ToString();

        subTitleText.Append(auction.Item.Rarity.GetMarkup());
        auction.Item.AppendSubTitle(subTitleText);
        // Closes the rarity color opened at the start of the subtitle.
        subTitleText.Append("[-] ");
        Markup.GetNGUI(subTitleText);
        subTitle.text = subTitleText.ToString();

        descriptionText.Append("[d1f1ff]");
        auction.Item.AppendDescription(descriptionText);
        descriptionText.Append("[-]");
        description.text = descriptionText.ToString();

        // Fills both builders in one call, and each is then wrapped in its own color tag.
        auction.Item.AppendProsAndCons(itemProsText, itemConsText);
        itemProsText.Insert(0, "[00ff00]");
        itemConsText.Insert(0, "[ff4400]");
        itemProsText.Append("[-]");
        itemConsText.Append("[-]");
        itemPros.text = itemProsText.ToString();
        itemCons.text = itemConsText.ToString();

		equipPoints.text = string.Format("{0}", auction.Item.EPCost);
		durability.text = string.Format("{0}%", auction.Item.Durability);

        UpdateAuctionDetails();
	}

	/// <summary>
	/// Sizes the labels to their content, measures how far the pros and cons labels reach below the
	/// root's top edge, and sets the card height to the taller result, never below minHeight.
	/// </summary>
	private void UpdateLayout()
	{
        title.MakePixelPerfect();
        subTitle.MakePixelPerfect();
        description.MakePixelPerfect();
        // Pros and cons follow their anchors first, so the bounds measured below reflect the
        // labels above them.
        itemPros.UpdateAnchors();
        itemCons.UpdateAnchors();
        itemPros.MakePixelPerfect();
        itemCons.MakePixelPerfect();
        auctionDetails.MakePixelPerfect();
        // Hack & Slash, using anchor values from prefab instead of cell root dictating vertical size
        var bounds = auctionDetails.CalculateBounds(transform);
        var proBounds = itemCons.CalculateBounds(transform);
        var conBounds = itemPros.CalculateBounds(transform);
        // localCorners[1] is the root's top-left corner. Adding two 6-unit gaps, the details block
        // height and its bottom anchor offset gives the height. For example, with the top at 0,
        // the label bottom at -150, details 60 tall and an offset of 10: 150 + 6 + 60 + 10 + 6 =
        // 232.
        var prosHeight = Mathf.RoundToInt((_widget.localCorners[1].y - (proBounds.min.y - 6 - bounds.size.y - auctionDetails.bottomAnchor.absolute - 6)));
        var consHeight = Mathf.RoundToInt((_widget.localCorners[1].y - (conBounds.min.y - 6 - bounds.size.y - auctionDetails.bottomAnchor.absolute - 6)));
        var layoutHeight = Math.Max(consHeight, prosHeight);  
        _widget.height = Math.Max(minHeight, layoutHeight);
        // Active children are re-anchored so they follow the new root height.
        var layoutWidgets = transform.GetComponentsInChildren<UIWidget>();
        foreach(var widget in layoutWidgets)
        {

            widget.MarkAsChanged();
            widget.UpdateAnchors();
        }
	}

	/// <summary>
	/// While the seller name is the "Unknown?" placeholder, the owner's change id is stored and
	/// _updateOwner is set so Update keeps watching for the name. A known name stops that watch.
	/// </summary>
	private void UpdateAuctionDetails()
	{
		var sb = new StringBuilder(500);
		if(auction.Owner.Name.Equals("Unknown?"))
		{
			sb.AppendFormat("Seller: -=fetching info=-\n");
			_ownerLastChangedId = auction.Owner.LastChangeFlagID;
			_updateOwner = true;
		}
		else
		{
			_updateOwner = false;
			sb.AppendFormat("Seller: {0}\n", auction.Owner.Name);
        }
        if(auction.BuyoutCredits == 0 && auction.BuyoutBlackDollars == 0)
        {
            sb.AppendLine("-= No Buyout =-");
        }
        else
        {
            if (auction.BuyoutCredits > 0)
            {
                sb.AppendFormat("Credit Buyout: {0:$###,###,###}\n", auction.BuyoutCredits);
            }
            if (auction.BuyoutBlackDollars > 0)
            {
                sb.AppendFormat("BlackDollar Buyout: {0:###,###,###}\n", auction.BuyoutBlackDollars);
            }
        }
        sb.AppendFormat("Next Bid: {0:$###,###,###}\n", auction.NextBid);

		// Seconds are dropped. For example, 3,599,999 ms gives 0 hours and 59 minutes, which shows
		// as "59m Remaining".
		var remainingTime = TimeSpan.FromMilliseconds(Convert.ToDouble(auction.Time.RemainingMS));
		if (remainingTime.Days > 0)
		{
			sb.AppendFormat("{0}d {1}h {2}m Remaining", remainingTime.Days, remainingTime.Hours, remainingTime.Minutes);
		}
		else if (remainingTime.Hours > 0)
		{
			sb.AppendFormat("{0}h {1}m Remaining", remainingTime.Hours, remainingTime.Minutes);
		}
		else
		{
			sb.AppendFormat("{0}m Remaining", remainingTime.Minutes);
		}
        
		auctionDetails.text = sb.ToString();
    }

	/// <summary>
	/// Each button is active only while the auction allows that action, and it is toggled only when
	/// its state differs. The grid is laid out again on every call.
	/// </summary>
	private void UpdateActionBar()
	{
		if(cancel.gameObject.activeSelf != auction.CanCancel)
		{
			NGUITools.SetActiveSelf(cancel.gameObject, auction.CanCancel);
		}

		if(bid.gameObject.activeSelf != auction.CanBid)
		{
			NGUITools.SetActiveSelf(bid.gameObject, auction.CanBid);
		}

		if(buyoutCredits.gameObject.activeSelf != auction.CanBuyout(CurrencyType.Credits))
		{
			NGUITools.SetActiveSelf(buyoutCredits.gameObject, auction.CanBuyout(CurrencyType.Credits));
		}

		if(buyoutBlackDollars.gameObject.activeSelf != auction.CanBuyout(CurrencyType.BlackDollars))
		{
			NGUITools.SetActiveSelf(buyoutBlackDollars.gameObject, auction.CanBuyout(CurrencyType.BlackDollars));
		}

		actionBarGrid.Reposition();
    }

    /// <summary>
    /// All four buttons are hidden. They reappear only through UpdateActionBar, which runs from
    /// Refresh or from Update when the change id moves.
    /// </summary>
    private void ResetVisualState()
	{
        title.text = string.Empty;
        subTitle.text = string.Empty;
        description.text = string.Empty;
        itemPros.text = string.Empty;
        itemCons.text = string.Empty;
        equipPoints.text = string.Empty;
		durability.text = string.Empty;
		auctionDetails.text = string.Empty;
		_widget.height = minHeight;
        NGUITools.SetActiveSelf(cancel.gameObject, false);
        NGUITools.SetActiveSelf(bid.gameObject, false);
        NGUITools.SetActiveSelf(buyoutCredits.gameObject, false);
        NGUITools.SetActiveSelf(buyoutBlackDollars.gameObject, false);
	}

	/// <summary>
	/// Makes one load attempt. If it fails, itemIcon keeps whatever texture it already had.
	/// </summary>
	protected void LoadItemTexture()
    {
        string path = string.Format("{0}/{1}", resourcePath, auction.Item.Icon);
        var thumbnail = Resources.Load<Texture2D>(path);
        if (thumbnail == null)
        {
			this.LogD("did not load " + path);
            return;
        }

        itemIcon.mainTexture = thumbnail;
    }
	#endregion

	#region Unity Plugin Callbacks
	private void Awake()
	{
        _widget = GetComponent<UIWidget>();

        EventDelegate.Add(watchToggle.onChange, OnToggleWatch);
		
        // Children start inactive. Update activates them once the root widget reports that it is
        // visible.
        NGUITools.SetActiveChildren(gameObject, false);
        _widgetsAreVisible = false;
        // Saved so the border can return to this color when an item is not BindOnEquip.
        _defaultBorderColor = borderSprite.color;
    }

    private void Update()
    {
        if(auction != null)
        {
			// Cards that are out of view keep their children inactive, and they switch whenever
			// the root's visibility flips.
			if(_widgetsAreVisible != _widget.isVisible)
			{
				NGUITools.SetActiveChildren(gameObject, _widget.isVisible);
				_widgetsAreVisible = _widget.isVisible;
			}
            
            if (auction.Item.BindOnEquip)
            {
                borderSprite.color = Color.red;
            }
            else
            {
                borderSprite.color = _defaultBorderColor;
            }
            // Rebuilds when the auction has changed, or when the seller name was pending and the
            // owner record has since changed.
            if (_lastChangedId != auction.LastChangeFlagID || (_updateOwner && _ownerLastChangedId != auction.Owner.LastChangeFlagID))
            {
                UpdateAuctionDetails();
                UpdateActionBar();
                _lastChangedId = auction.LastChangeFlagID;
            }
        }
    }

    private void OnSpawned()
    {
        ResetVisualState();
        _spawnedName = name;
    }

    private void OnDespawned()
    {
        name = _spawnedName;
        // Reset so the next card's first Update sees a changed id, unless Refresh records one
        // first.
        _lastChangedId = int.MinValue;
        auction = null;
        ResetVisualState();
    }
	#endregion

	#region Private Members
	private UIWidget _widget;
    private string _spawnedName;
    
	#region Auction Data Members
    /// <summary>
    /// Auction change id as of the last rebuild.
    /// </summary>
    private int _lastChangedId;
    private bool _updateOwner;
    /// <summary>
    /// Owner change id taken while the seller name showed as "Unknown?".
    /// </summary>
    private int _ownerLastChangedId;
	#endregion

	private bool _widgetsAreVisible;
	private Color _defaultBorderColor; 
	#endregion
}
