/*
 * Holds everything needed to draw one auction row and attaches that data to a pooled
 * AuctionHouseItemCell while the row is in view. The constructor measures the row through
 * PooledScrollViewExtensions.CalculateExtents and builds every label string once, so BindCell only
 * copies text. BindCell hands UpdateAuctionDetails to the cell as its per-frame callback. That
 * method rebuilds the details text only when the seller name, next bid or remaining whole minutes
 * change. Unbind clears the cell and the remembered time and bid values, so the next bind rebuilds
 * the text.
 */
using System;
using System.Linq;
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Items;
using UnityEngine;

public class AuctionHouseItemCellInfo : IScrollViewCellInfo
{
	#region Public Members
	/// <summary>
	/// Setting the position moves a bound cell at once, so the scroll view only has to update this
	/// info object.
	/// </summary>
	public Vector3 localPosition
	{
		get { return _localPosition; }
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
    public object cellData { get { return _auction; } }
    public Type cellType { get { return typeof (AuctionHouseItemCell); } }
    public bool isBound { get { return _cellInstance != null; } }
    public Transform cellPrefab { get; private set; }
    public Transform cellTransform { get { return _cellInstance == null ? null : _cellInstance.transform; } }
	public ClientAuction auction { get { return _auction; } }
	#endregion

	#region Constructors
	/// <summary>
	/// UpdateAuctionDetails runs before CalculateExtents because the details text is passed in and
	/// counts toward the row size. No cell is bound yet, so no label is written here.
	/// </summary>
	public AuctionHouseItemCellInfo(Transform prefab, ClientAuction auction)
	{
		cellPrefab = prefab;
		_auction = auction;
		_auctionLastChangedId = int.MinValue;
		UpdateAuctionDetails();
		StringBuilder title, subtitle, description, prosText, consText;
		extents = PooledScrollViewExtensions.CalculateExtents(prefab.GetComponent<AuctionHouseItemCell>(), _auction, out title, out subtitle, out description, out prosText, out consText, _auctionDetailsText);
		Markup.GetNGUI(title);
		// Subtitle, description, pros and cons are wrapped in NGUI color tags, each closed by
		// "[-]".
		subtitle.Append("[-]");
		Markup.GetNGUI(subtitle);
        description.Insert(0, "[d1f1ff]");
        description.Append("[-]");
        description.Insert(0, "[d1f1ff]");
        description.Append("[-]");
        prosText.Insert(0, "[00ff00]");
		prosText.Append("[-]");
		consText.Insert(0, "[ff4400]");
		consText.Append("[-]");
		_durabilityText = _auction.Item.Durability + "%";
		_equipPointsText = _auction.Item.EPCost.ToString();

        // The cell size is twice the extents, rounded. For example, extents of (200, 87.3) give a
        // cell of 400 by 175.
        _cellWidth = Mathf.RoundToInt(extents.x * 2);
		_cellHeight = Mathf.RoundToInt(extents.y * 2);

		_titleText = title.ToString();
		_subtitleText = subtitle.ToString();
        _descriptionText = description.ToString();
        _itemProsText = prosText.ToString();
		_itemConsText = consText.ToString();
	}
    #endregion

    /// <summary>
    /// Compares only the seller name, next bid and remaining days, hours and minutes, so seconds do
    /// not cause a rebuild. For example, 90,061,000 ms shows as "1d 1h 1m Remaining", and that text
    /// stays the same for the next 59 seconds.
    /// </summary>
    private void UpdateAuctionDetails()
	{
		var remainingTime = TimeSpan.FromMilliseconds(Convert.ToDouble(auction.Time.RemainingMS));
		if(_prevOwner == auction.Owner.Name &&
			_prevNextBid == auction.NextBid &&
			_prevDays == remainingTime.Days &&
			_prevHours == remainingTime.Hours &&
			_prevMinutes == remainingTime.Minutes)
		{
			return;
		}

		_prevOwner = auction.Owner.Name;
		_prevNextBid = auction.NextBid;
		_prevDays = remainingTime.Days;
		_prevHours = remainingTime.Hours;
		_prevMinutes = remainingTime.Minutes;
		
		var sb = new StringBuilder(500);
		// "Unknown?" shows a placeholder line. Once the real name arrives, the owner comparison
		// fails and the text is rebuilt.
		if(_auction.Owner.Name.Equals("Unknown?"))
		{
			sb.AppendFormat("Seller: -=fetching info=-\n");
		}
		else
		{
			sb.AppendFormat("Seller: {0}\n", auction.Owner.Name);
        }
        if (auction.BuyoutCredits == 0 && auction.BuyoutBlackDollars == 0)
        {
            sb.AppendLine("-= No Buyout =-");
        }
        else
        {
            if (auction.BuyoutCredits > 0)
            {
                // The custom format puts digit groups after a dollar sign. For example, 1234567
                // becomes "$1,234,567".
                sb.AppendFormat("Credit Buyout: {0:$###,###,###}\n", auction.BuyoutCredits);
            }
            if (auction.BuyoutBlackDollars > 0)
            {
                sb.AppendFormat("BlackDollar Buyout: {0:###,###,###}\n", auction.BuyoutBlackDollars);
            }
        }
        sb.AppendFormat("Next Bid: {0:$###,###,###}\n", auction.NextBid);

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
        
		_auctionDetailsText = sb.ToString();

		// Only a bound cell receives the new text. An unbound row keeps the string for its next
		// BindCell.
		if (_cellInstance)
		{
			_cellInstance.auctionDetails.text = _auctionDetailsText;
		}
	}

	/// <summary>
	/// A row counts as contained when either of its two opposite corners lies inside the bounds, so
	/// rows that are only partly visible are still bound.
	/// </summary>
	public bool IsContainedIn(Bounds bounds)
	{
		return bounds.Contains(localPosition + extents) || bounds.Contains(localPosition - extents);
	}

	/// <summary>
	/// The cell is sized from the stored dimensions and linked to the auction. Its Update then
	/// calls UpdateAuctionDetails every frame through onUpdateCallback.
	/// </summary>
	public void BindCell(Transform cellTrans)
	{
		_cellInstance = cellTrans.GetComponent<AuctionHouseItemCell>();
		_cellInstance.transform.localPosition = localPosition;
		_cellInstance.height = _cellHeight;
		_cellInstance.width = _cellWidth;
        _cellInstance.auction = _auction;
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
        if(_cellInstance.watchToggle)
        {
            // This matches auction.IsWatched, so the cell's OnToggleWatch returns early and does
            // not write the value back.
            _cellInstance.watchToggle.value = _auction.IsWatched;
        }

        // After an Unbind, the time and bid fields hold int.MinValue, so this call fails the
        // equality check and rebuilds the details for the new cell.
        UpdateAuctionDetails();
	}

	/// <summary>
	/// Must only be called while bound, since _cellInstance is dereferenced. The remembered values
	/// are set to int.MinValue so the next UpdateAuctionDetails rebuilds the text.
	/// </summary>
	public void Unbind()
	{
        _cellInstance.ResetVisuals();
		_cellInstance.auction = null;
		_cellInstance.onUpdateCallback = null;
		_cellInstance = null;
		_prevNextBid = int.MinValue;
		_prevDays = int.MinValue;
		_prevHours = int.MinValue;
		_prevMinutes = int.MinValue;
    }

    #region Private Members
    private Vector3 _localPosition;
	private readonly ClientAuction _auction;
    private AuctionHouseItemCell _cellInstance;
	private int _cellHeight;
    private int _cellWidth;

	#region Layout Members
	private string _titleText;
	private string _subtitleText;
    private string _descriptionText;
    private string _itemProsText;
    private string _itemConsText;
    private string _equipPointsText;
    private string _durabilityText;
	/// <summary>
	/// Rebuilt by UpdateAuctionDetails. It is also passed to CalculateExtents and copied into the
	/// cell on bind.
	/// </summary>
	private string _auctionDetailsText;
	#endregion

	#region Auction Data Members
	private int _auctionLastChangedId;
	/// <summary>
	/// Snapshot compared by UpdateAuctionDetails to decide whether the text must change.
	/// </summary>
	private string _prevOwner;
	private int _prevNextBid;
	private int _prevDays;
	private int _prevHours;
	private int _prevMinutes;
    #endregion
    #endregion
}
