/*
 * Renders one auction as a self-contained card in a general scroll view. InitializeCard stores the
 * auction, renames the object and builds the text and layout; Refresh also loads the icon, sets
 * the action bar and records the auction's change id. Every frame, Update activates children only
 * while the root widget is visible, colours the border by BindOnEquip, and rebuilds the details
 * and action bar when the auction's change id moves, or when the owner's does while the seller is
 * unknown. Spawn and despawn reset the text, buttons and height for reuse.
 */
using System;
using System.Text;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(UIDragScrollView))]
public class AuctionHouseItemListingCard : GeneralScrollViewCardBase
{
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

  /// <summary>
  /// Yields -1 while no auction is assigned, as between despawn and the next InitializeCard.
  /// </summary>
  public int auctionId
  {
    get
    {
      if (auction == null)
      {
        return -1;
      }
      return auction.ID;
    }
  }
  public ClientAuction auction { get; private set; }

  /// <summary>
  /// Requires an assigned auction; recording the change id at the end stops Update from rebuilding
  /// the same state on the next frame.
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
  /// Registered on the toggle's onChange in Awake; a toggle value that already matches the auction,
  /// as set in InitializeCard, writes nothing back.
  /// </summary>
  public void OnToggleWatch()
  {
    if (UIToggle.current != null && UIToggle.current == watchToggle
        && UIToggle.current.value != auction.IsWatched)
    {
      this.LogD($"Setting Auction watch: {UIToggle.current.value}");
      auction.IsWatched = UIToggle.current.value;
    }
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
    auction.DoBuyout(CurrencyType.NormalCredits);
  }

  public void BuyoutBlackDollars()
  {
    auction.DoBuyout(CurrencyType.BlackDollar);
  }

  public virtual void InitializeCard(ClientAuction clientAuction)
  {
    auction = clientAuction;
    // The object carries the item's name while in use; OnSpawned saved the pooled name, and
    // OnDespawned restores it.
    name = auction.Item.LongName;
    watchToggle.value = auction.IsWatched;
    UpdateVisuals();
    UpdateLayout();
  }

  /// <summary>
  /// Builds each label from the item's own append methods into fresh builders and ends with the
  /// details text; it sets text only and leaves sizing to UpdateLayout.
  /// </summary>
  private void UpdateVisuals()
  {
    var localTitle = new StringBuilder(500);
    var localSubTitle = new StringBuilder(500);
    var localDescription = new StringBuilder(500);
    var localItemPros = new StringBuilder(500);
    var localItemCons = new StringBuilder(500);
    //Title & SubTitle
    auction.Item.AppendName(localTitle);
    localTitle.GetNGUI();
    title.text = localTitle.ToString();
    localSubTitle.Append(auction.Item.Rarity.GetMarkup());
    auction.Item.AppendSubTitle(localSubTitle);
    localSubTitle.Append("[-] ");
    localSubTitle.GetNGUI();
    subTitle.text = localSubTitle.ToString();

    //Description
    localDescription.Append("[d1f1ff]");
    auction.Item.AppendDescription(localDescription);
    localDescription.Append("[-]");
    description.text = localDescription.ToString();

    //Pros & Cons
    auction.Item.AppendProsAndCons(localItemPros, localItemCons);
    // The tags are added after the item has written its text: Insert at 0 puts the colour at the
    // front, and Append closes it with [-].
    localItemPros.Insert(0, "[00ff00]");
    localItemCons.Insert(0, "[ff4400]");
    localItemPros.Append("[-]");
    localItemCons.Append("[-]");
    itemPros.text = localItemPros.ToString();
    itemCons.text = localItemCons.ToString();
    equipPoints.text = $"{auction.Item.EPCost}";
    durability.text = $"{auction.Item.Durability}%";
    UpdateAuctionDetails();
  }

  /// <summary>
  /// Sizes the card so everything down to the details label fits. Labels are made pixel perfect,
  /// and pros and cons are re-anchored first, so their bounds, measured in this transform's space,
  /// reflect the current text.
  /// </summary>
  private void UpdateLayout()
  {
    title.MakePixelPerfect();
    subTitle.MakePixelPerfect();
    description.MakePixelPerfect();
    itemPros.UpdateAnchors();
    itemCons.UpdateAnchors();
    itemPros.MakePixelPerfect();
    itemCons.MakePixelPerfect();
    auctionDetails.MakePixelPerfect();
    var auctionDetailBounds = auctionDetails.CalculateBounds(transform);
    var consBounds = itemCons.CalculateBounds(transform);
    var prosBounds = itemPros.CalculateBounds(transform);
    // Height runs from the widget's top corner (localCorners[1]) down past the lowest label, 6
    // pixels, the details label, its bottom anchor offset and 6 more. With the top at 60, the cons
    // bottom at -40, details 50 high and an anchor of 10: -40 - 6 - 50 - 10 - 6 = -112, so 60 +
    // 112 = 172.
    var consHeight =
      Mathf.RoundToInt(_widget.localCorners[1].y - (consBounds.min.y - 6 - auctionDetailBounds.size.y - auctionDetails.bottomAnchor.absolute - 6));
    var prosHeight =
      System.Math.Max(Mathf.RoundToInt(_widget.localCorners[1].y - (prosBounds.min.y - 6 - auctionDetailBounds.size.y - auctionDetails.bottomAnchor.absolute - 6)), consHeight);
    // The taller of the pros and cons results wins, never below minHeight.
    _widget.height = System.Math.Max(minHeight, prosHeight);
    // Every child widget is marked changed and re-anchored so that anchored elements follow the
    // new height.
    var localWidgets = transform.GetComponentsInChildren<UIWidget>();
    foreach (var widget in localWidgets)
    {
      widget.MarkAsChanged();
      widget.UpdateAnchors();
    }
  }

  /// <summary>
  /// Same details format as the cell info, without caching: seller, any buyout prices, next bid and
  /// remaining time, rebuilt in full on every call.
  /// </summary>
  private void UpdateAuctionDetails()
  {
    var localAuctionDetailsText = new StringBuilder(500);
    // While the seller is still "Unknown?", the owner's change id is saved and _updateOwner is
    // set, so Update rebuilds once the owner data changes even if the auction's own id has not.
    if(auction.Owner.Name.Equals("Unknown?"))
    {
      localAuctionDetailsText.AppendFormat("Seller: -=fetching info=-\n");
      _ownerLastChangedId = auction.Owner.LastChangeFlagID;
      _updateOwner = true;
    }
    else
    {
      _updateOwner = false;
      localAuctionDetailsText.AppendFormat("Seller: {0}\n", auction.Owner.Name);
    }
    if (auction.BuyoutCredits == 0 && auction.BuyoutBlackDollars == 0)
    {
      localAuctionDetailsText.AppendLine("-= No Buyout =-");
    }
    else
    {
      if (auction.BuyoutCredits > 0)
      {
        localAuctionDetailsText.AppendFormat("Credit Buyout: {0:$###,###,###}\n", auction.BuyoutCredits);
      }
      if (auction.BuyoutBlackDollars > 0)
      {
        localAuctionDetailsText.AppendFormat("BlackDollar Buyout: {0:###,###,###}\n", auction.BuyoutBlackDollars);
      }
    }
    localAuctionDetailsText.AppendFormat("Next Bid: {0:$###,###,###}\n", auction.NextBid);
    var ts = TimeSpan.FromMilliseconds(Convert.ToDouble(auction.Time.RemainingMS));
    if (ts.Days > 0)
    {
      localAuctionDetailsText.AppendFormat("{0}d {1}h {2}m Remaining", ts.Days, ts.Hours, ts.Minutes);
    }
    else if (ts.Hours > 0)
    {
      localAuctionDetailsText.AppendFormat("{0}h {1}m Remaining", ts.Hours, ts.Minutes);
    }
    else
    {
      localAuctionDetailsText.AppendFormat("{0}m Remaining", ts.Minutes);
    }
    auctionDetails.text = localAuctionDetailsText.ToString();
  }

  private void UpdateActionBar()
  {
    // Each button is active only while its action is allowed; comparing activeSelf first skips
    // SetActiveSelf calls that would change nothing.
    if (cancel.gameObject.activeSelf != auction.CanCancel)
    {
      NGUITools.SetActiveSelf(cancel.gameObject, auction.CanCancel);
    }
    if (bid.gameObject.activeSelf != auction.CanBid)
    {
      NGUITools.SetActiveSelf(bid.gameObject, auction.CanBid);
    }
    if (buyoutCredits.gameObject.activeSelf != auction.CanBuyout())
    {
      NGUITools.SetActiveSelf(buyoutCredits.gameObject, auction.CanBuyout());
    }
    if (buyoutBlackDollars.gameObject.activeSelf != auction.CanBuyout(CurrencyType.BlackDollar))
    {
      NGUITools.SetActiveSelf(buyoutBlackDollars.gameObject, auction.CanBuyout(CurrencyType.BlackDollar));
    }
    // Due to the possible enable/disbling of active gameObject, we need to reposition the grid.
    // This is cheap so we won't check if repositioning is required.
    actionBarGrid.Reposition();
  }

  /// <summary>
  /// Hides all four buttons and shrinks to minHeight, so a reused card shows nothing stale before
  /// InitializeCard runs.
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
  /// Loads synchronously from Resources; a missing icon is logged and leaves the previous texture
  /// in place.
  /// </summary>
  protected void LoadItemTexture()
  {
    var res = string.Format("{0}/{1}", resourcePath, auction.Item.Icon);
    var tex = Resources.Load<Texture2D>(res);
    if (tex == null)
    {
      this.LogD("did not load " + res);
      return;
    }
    itemIcon.mainTexture = tex;
  }

  private void Awake()
  {
    _widget = GetComponent<UIWidget>();
    EventDelegate.Add(watchToggle.onChange, OnToggleWatch);
    // Children start inactive with _widgetsAreVisible false, so the first Update that finds the
    // widget visible turns them on.
    NGUITools.SetActiveChildren(gameObject, false);
    _widgetsAreVisible = false;
    _defaultBorderColor = borderSprite.color;
  }

  private void Update()
  {
    if (auction != null)
    {
      if (_widgetsAreVisible != _widget.isVisible)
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
      if (_lastChangedId != auction.LastChangeFlagID
        || (_updateOwner && (_ownerLastChangedId != auction.Owner.LastChangeFlagID)))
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
    // With int.MinValue here, the first Update after the next InitializeCard, unless Refresh has
    // recorded an id, finds a mismatch and rebuilds the details and action bar.
    _lastChangedId = int.MinValue;
    auction = null;
    ResetVisualState();
  }

  private UIWidget _widget;
  private string _spawnedName;
  private int _lastChangedId;
  private bool _updateOwner;
  private int _ownerLastChangedId;
  private bool _widgetsAreVisible;
  private Color _defaultBorderColor;
}
