/*
 * Holds everything needed to draw one auction, so pooled AuctionHouseItemCell instances can be
 * attached and detached while the list scrolls. The constructor builds the title, subtitle,
 * description, pros, cons and details text once and measures extents through the prefab's cell.
 * BindCell copies these cached strings into a cell and gives it UpdateAuctionDetails as its
 * per-frame callback. Unbind clears the cell and resets the change markers. localPosition lives
 * here and is pushed to the bound cell whenever it is set.
 */
using System;
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Unity;
using UnityEngine;

public class AuctionHouseItemCellInfo : IScrollViewCellInfo
{
  public Vector3 localPosition
  {
    get
    {
      return _localPosition;
    }
    set
    {
      _localPosition = value;
      if (_cellInstance != null)
      {
        _cellInstance.transform.localPosition = _localPosition;
      }
    }
  }
  public Vector3 extents { get; private set; }
  public object cellData => _auction;
  public Type cellType => typeof(AuctionHouseItemCell);
  public bool isBound => _cellInstance != null;
  public Transform cellPrefab { get; private set; }
  public Transform cellTransform
  {
    get
    {
      if (_cellInstance != null)
      {
        return _cellInstance.transform;
      }
      return null;
    }
  }
  public ClientAuction auction => _auction;

  public AuctionHouseItemCellInfo(Transform prefab, ClientAuction auction)
  {
    cellPrefab = prefab;
    _auction = auction;
    _auctionLastChangedId = int.MinValue;
    // Must run before CalculateExtents, which takes the details text into its measurement; no cell
    // is bound yet, so only the text is built.
    UpdateAuctionDetails();
    StringBuilder title, subTitle, description, proText, conText;
    extents = prefab.GetComponent<AuctionHouseItemCell>()
        .CalculateExtents(_auction, out title, out subTitle, out description, out proText, out conText, _auctionDetailsText);
    // Each section is wrapped in NGUI colour markup, where a [rrggbb] tag sets a colour and [-]
    // returns to the previous one.
    title.GetNGUI();
    subTitle.Append("[-]");
    subTitle.GetNGUI();
    description.Insert(0, "[d1f1ff]");
    description.Append("[-]");
    description.Insert(0, "[d1f1ff]");
    description.Append("[-]");
    proText.Insert(0, "[00ff00]");
    proText.Append("[-]");
    conText.Insert(0, "[ff4400]");
    conText.Append("[-]");
    _durabilityText = _auction.Item.Durability.ToString() + "%";
    _equipPointsText = _auction.Item.EPCost.ToString();
    // Stored as whole pixels; extents of (200, 60) give a 400 by 120 cell.
    _cellWidth = Mathf.RoundToInt(extents.x * 2.0f);
    _cellHeight = Mathf.RoundToInt(extents.y * 2.0f);
    _titleText = title.ToString();
    _subtitleText = subTitle.ToString();
    _descriptionText = description.ToString();
    _itemProsText = proText.ToString();
    _itemConsText = conText.ToString();
  }

  /// <summary>
  /// Rebuilds the text only when the owner name, the next bid, or the remaining days, hours or
  /// minutes differ from the last build, so the per-frame call from the cell costs a comparison
  /// until the minute ticks over.
  /// </summary>
  private void UpdateAuctionDetails()
  {
    // 90061000 remaining milliseconds give 1 day, 1 hour and 1 minute, shown as "1d 1h 1m
    // Remaining"; under a day the days are dropped, and under an hour only minutes appear, so
    // 150000 ms reads "2m Remaining".
    var ts = TimeSpan.FromMilliseconds(Convert.ToDouble(auction.Time.RemainingMS));
    if (_prevOwner == auction.Owner.Name
        && _prevNextBid == auction.NextBid
        && _prevDays == ts.Days
        && _prevHours == ts.Hours
        && _prevMinutes == ts.Minutes)
    {
      return;
    }
    _prevOwner = auction.Owner.Name;
    _prevNextBid = auction.NextBid;
    _prevDays = ts.Days;
    _prevHours = ts.Hours;
    _prevMinutes = ts.Minutes;
    var localAuctionDetailsText = new StringBuilder(500);
    // "Unknown?" marks an owner whose details have not arrived, so a placeholder is shown until
    // the name changes.
    if(_auction.Owner.Name.Equals("Unknown?"))
    {
      localAuctionDetailsText.AppendFormat("Seller: -=fetching info=-\n");
    }
    else
    {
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
        // A price of 1500 formats as "$1,500"; each price line appears only when that price is
        // above zero.
        localAuctionDetailsText.AppendFormat("Credit Buyout: {0:$###,###,###}\n", auction.BuyoutCredits);
      }
      if (auction.BuyoutBlackDollars > 0)
      {
        localAuctionDetailsText.AppendFormat("BlackDollar Buyout: {0:###,###,###}\n", auction.BuyoutBlackDollars);
      }
    }
    localAuctionDetailsText.AppendFormat("Next Bid: {0:$###,###,###}\n", auction.NextBid);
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
    _auctionDetailsText = localAuctionDetailsText.ToString();
    if (_cellInstance)
    {
      _cellInstance.auctionDetails.text = _auctionDetailsText;
    }
  }

  /// <summary>
  /// A cell counts as contained when either its max or its min corner lies inside the bounds, so a
  /// partly visible cell passes; at position (0, -100) with extents (200, 60) the corners tested
  /// are (200, -40) and (-200, -160).
  /// </summary>
  public bool IsContainedIn(Bounds bounds)
  {
    return bounds.Contains(localPosition + extents) || bounds.Contains(localPosition - extents);
  }

  public void BindCell(Transform cellTrans)
  {
    _cellInstance = cellTrans.GetComponent<AuctionHouseItemCell>();
    _cellInstance.transform.localPosition = localPosition;
    _cellInstance.height = _cellHeight;
    _cellInstance.width = _cellWidth;
    _cellInstance.auction = _auction;
    // The cell's Update invokes this every frame, keeping the countdown and bid text current while
    // bound.
    _cellInstance.onUpdateCallback = UpdateAuctionDetails;
    if (_cellInstance.title)
    {
      _cellInstance.title.text = _titleText;
    }
    if (_cellInstance.subTitle)
    {
      _cellInstance.subTitle.text = _subtitleText;
    }
    if (_cellInstance.description)
    {
      _cellInstance.description.text = _descriptionText;
    }
    if (_cellInstance.itemPros)
    {
      _cellInstance.itemPros.text = _itemProsText;
    }
    if (_cellInstance.itemCons)
    {
      _cellInstance.itemCons.text = _itemConsText;
    }
    if (_cellInstance.equipPoints)
    {
      _cellInstance.equipPoints.text = _equipPointsText;
    }
    if (_cellInstance.durability)
    {
      _cellInstance.durability.text = _durabilityText;
    }
    if (_cellInstance.auctionDetails)
    {
      _cellInstance.auctionDetails.text = _auctionDetailsText;
    }
    if (_cellInstance.watchToggle)
    {
      _cellInstance.watchToggle.value = _auction.IsWatched;
    }
    // Runs after the labels are filled, so any change since the text was cached reaches the bound
    // label.
    UpdateAuctionDetails();
  }

  public void Unbind()
  {
    _cellInstance.ResetVisuals();
    _cellInstance.auction = null;
    _cellInstance.onUpdateCallback = null;
    _cellInstance = null;
    // With these at int.MinValue, the first details refresh after a later bind fails the
    // comparison and rebuilds the text rather than returning early.
    _prevNextBid = int.MinValue;
    _prevDays = int.MinValue;
    _prevHours = int.MinValue;
    _prevMinutes = int.MinValue;
  }

  private Vector3 _localPosition;
  private readonly ClientAuction _auction;
  private AuctionHouseItemCell _cellInstance;
  private int _cellHeight;
  private int _cellWidth;
  private string _titleText;
  private string _subtitleText;
  private string _descriptionText;
  private string _itemProsText;
  private string _itemConsText;
  private string _equipPointsText;
  private string _durabilityText;
  private string _auctionDetailsText;
  private int _auctionLastChangedId;
  private string _prevOwner;
  private int _prevNextBid;
  private int _prevDays;
  private int _prevHours;
  private int _prevMinutes;
}
