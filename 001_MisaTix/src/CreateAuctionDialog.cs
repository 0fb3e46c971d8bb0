/*
 * Dialog for putting an equipment item up for auction. It takes the item as its single argument,
 * stores it in its context, takes the next unused panel depth, and shows the auction view.
 */
using System;
using MisaTix.Library.Items;
using MisaTix.Unity.UI;

public class CreateAuctionDialog : DialogBase<CreateAuctionDialogContext>
{
    public CreateAuctionView newAuctionView;

    protected override bool ProcessArgs(params object[] args)
    {
        // Any other argument count throws. An argument that is not an EquipmentItem throws
        // InvalidCastException at the cast below.
        if (args.Length != 1)
        {
            throw new ArgumentException("Expected args length is 1.");
        }

        context.item = (EquipmentItem)args[0];

        // Takes the next unused depth, which puts this panel above panels already using lower
        // depths.
        panelDepth = UIPanel.nextUnusedDepth;

        return false;
    }

    protected override void OnUnRegisterEventHandlers()
    {
    }

    protected override void OnShow()
    {
        newAuctionView.Show();
    }

    protected override CreateAuctionDialogContext CreateContext()
    {
        return new CreateAuctionDialogContext(this);
    }
}
