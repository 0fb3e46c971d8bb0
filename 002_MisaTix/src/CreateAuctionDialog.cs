/*
 * Dialog for putting an equipment item up for auction. Its single argument becomes the context's
 * item, and showing the dialog shows the auction view.
 */
using System;
using MisaTix.Library.Client;
using MisaTix.Library.Items;
using MisaTix.Unity.UI;

public class CreateAuctionDialog : DialogBase<CreateAuctionDialogContext>
{
    public CreateAuctionView newAuctionView;

    protected override bool ProcessArgs(object[] args)
    {
        if (args.Length != 1)
        {
            throw new System.ArgumentException("Expected args length is 1.");
        }

        // A non-EquipmentItem argument throws InvalidCastException, and a null one clears the
        // item.
        context.item = (EquipmentItem)args[0];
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
