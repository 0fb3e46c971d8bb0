/*
 * Holds the draft auction for the create-auction dialog: the item, the proposed bid and buyout,
 * and a flag raised whenever any of them is set. Setting an item seeds the bid from its value,
 * while clearing it puts int.MinValue sentinels in place.
 */
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity.UI;
using UnityEngine;

public class CreateAuctionDialogContext : DialogContextBase<CreateAuctionDialog>
{
	private EquipmentItem _item;
    private bool _auctionHasChanged;
    private int _auctionChangeLastFrameChecked;

    private int _proposedBid;
    private int _proposedBuyout;

    public CreateAuctionDialogContext(CreateAuctionDialog dlg) : base(dlg)
    {
    }

	public EquipmentItem item
	{
        get { return _item; }
        set
        {
            if (value == null)
            {
                _item = null;
                proposedBid = int.MinValue;
                proposedBuyout = int.MinValue;
                return;
            }

            _item = value;
            // Integer division truncates, so a value of 2,505 gives a bid of 250 and a value of 9
            // gives 0.
            proposedBid = _item.ActualCreditValue / 10;
            proposedBuyout = 0;
            auctionHasChanged = true;
        }
    }

    public bool auctionHasChanged
    {
        get
        {
            _auctionChangeLastFrameChecked = Time.frameCount;

            if (_auctionHasChanged || _auctionChangeLastFrameChecked == Time.frameCount)
            {
                _auctionHasChanged = false;
                return true;
            }
            return false;
        }
        private set { _auctionHasChanged = value; }
    }

    public int proposedBid
    {
        get { return _proposedBid; }
        set
        {
            _proposedBid = value;
            auctionHasChanged = true;
        }
    }

    public int proposedBuyout
    {
        get { return _proposedBuyout; }
        set
        {
            _proposedBuyout = value;
            auctionHasChanged = true;
        }
    }

    public bool buyoutSet
    {
        // Zero and the int.MinValue sentinel both count as no buyout.
        get { return proposedBuyout > 0; }
    }

    public int postingFee
	{
		// int.MinValue while no item is set.
		get { return item == null ? int.MinValue : item.AuctionPostCost; }
	}

	public override void Reset()
	{
		// Clearing item goes through the setters, which raise the flag, so the flag is lowered
		// afterwards.
		item = null;
        _auctionHasChanged = false;
        _auctionChangeLastFrameChecked = int.MinValue;
    }
}
