using System.Globalization;
using MisaTix.Library;
using MisaTix.Unity;
using MisaTix.Unity.UI;

/// <summary>
/// The form of the create-auction dialog: the item, the starting bid and the credit buyout (0 for
/// none), with the posting fee. Posting sends the auction and closes the dialog.
/// </summary>
public class CreateAuctionView : DialogViewBase<CreateAuctionDialogContext>
{
    public UILabel itemName;
    public UIInput bidInput;
    public UIInput buyoutInput;
    public UILabel postingFee;

    /// <summary>
    /// Fills the inputs from the context's proposal; after that the inputs feed the context.
    /// </summary>
    public override void Show()
    {
        base.Show();
        if (mDialogContext == null || mDialogContext.item == null)
        {
            return;
        }

        var name = new System.Text.StringBuilder(100);
        mDialogContext.item.AppendName(name);
        name.GetNGUI();
        itemName.text = name.ToString();
        bidInput.value = mDialogContext.proposedBid.ToString(CultureInfo.InvariantCulture);
        buyoutInput.value = mDialogContext.proposedBuyout.ToString(CultureInfo.InvariantCulture);
        UpdateFee();
    }

    /// <summary>
    /// Sends the auction with the bid and buyout as they stand, then closes the dialog.
    /// </summary>
    public void OnPostAuction()
    {
        if (mDialogContext.item == null || TibProxy.gameState == null)
        {
            return;
        }

        TibProxy.gameState.DoAuctionCreate(mDialogContext.item, mDialogContext.proposedBid, mDialogContext.proposedBuyout);
        mDialogContext.dialog.Hide();
    }

    public void OnCancel()
    {
        mDialogContext.dialog.Hide();
    }

    private void OnBidChanged()
    {
        int bid;
        if (int.TryParse(bidInput.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out bid))
        {
            mDialogContext.proposedBid = bid;
        }
    }

    /// <summary>
    /// An empty buyout field means no buyout.
    /// </summary>
    private void OnBuyoutChanged()
    {
        int buyout;
        if (string.IsNullOrEmpty(buyoutInput.value))
        {
            mDialogContext.proposedBuyout = 0;
        }
        else if (int.TryParse(buyoutInput.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out buyout))
        {
            mDialogContext.proposedBuyout = buyout;
        }
    }

    private void UpdateFee()
    {
        postingFee.text = string.Format("{0:n0}", mDialogContext.postingFee);
    }

    private void Awake()
    {
        EventDelegate.Add(bidInput.onChange, OnBidChanged);
        EventDelegate.Add(buyoutInput.onChange, OnBuyoutChanged);
    }
}
