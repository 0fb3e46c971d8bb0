/*
 * Holds the auction being drafted: the item, a proposed starting bid and a proposed buyout. Each
 * setter raises a change flag that readers poll through auctionHasChanged. A buyout of 0 means
 * none, and int.MinValue marks values with no item.
 */
using MisaTix.Library.Items;
using UnityEngine;

public class CreateAuctionDialogContext : DialogContextBase<CreateAuctionDialog>
{
    private EquipmentItem _item;
    private bool _auctionHasChanged;
    private int _auctionChangeLastFrameChecked;
    private int _proposedBid;
    private int _proposedBuyout;

    public EquipmentItem item
    {
        get { return _item; }
        set
        {
            // Null does not clear _item. It only sets bid and buyout to int.MinValue, which also
            // raises the change flag.
            if (value == null)
            {
                proposedBid = int.MinValue;
                proposedBuyout = int.MinValue;
            }
            else
            {
                _item = value;
                // The starting bid is a tenth of the item value, using integer division: 1234
                // gives 123. The buyout starts at 0, so buyoutSet is false.
                proposedBid = _item.ActualCreditValue / 10; // 0.1 * item.Value;
                proposedBuyout = 0;
                auctionHasChanged = true;
            }
        }
    }

    public bool auctionHasChanged
    {
        get
        {
            // Store the last frame this was checked on so multiple places can check
            _auctionChangeLastFrameChecked = Time.frameCount;

            bool hasChanged = _auctionHasChanged || _auctionChangeLastFrameChecked == Time.frameCount;

            // Reading clears the stored flag.
            _auctionHasChanged = false;

            return hasChanged;
        }
        private set
        {
            _auctionHasChanged = value;
        }
    }
    public int proposedBid
    {
        get { return _proposedBid; }
        set { _proposedBid = value; auctionHasChanged = true; }
    }
    public int proposedBuyout
    {
        get { return _proposedBuyout; }
        set { _proposedBuyout = value; auctionHasChanged = true; }
    }
    public bool buyoutSet { get { return proposedBuyout > 0; } }

    public int postingFee
    {
        get
        {
            // Returns int.MinValue when there is no item.
            if (item == null) return int.MinValue;
            return item.AuctionPostCost;
        }
    }

    public CreateAuctionDialogContext(CreateAuctionDialog dlg) : base(dlg)
    {
        
    }

    /// <summary>
    /// Setting item to null sets the bid and buyout sentinels, and those setters raise the flag, so
    /// the flag is cleared again afterwards. _item itself keeps its old value.
    /// </summary>
    public override void Reset()
    {
        item = null;
        _auctionHasChanged = false;
        _auctionChangeLastFrameChecked = int.MinValue;
    }
}
