using MisaTix.Unity;
using MisaTix.Unity.UI;

/// <summary>
/// BlackDollar packs for sale: shows the bank's BlackDollars, and its buttons start a purchase
/// through InAppPurchaseManager.
/// </summary>
public class BlackDollarPurchasesDialog : DialogBase
{
    public UILabel blackDollarsLabel;

    public void PurchaseTenBlackDollars()
    {
        InAppPurchaseManager.Instance.PurchaseTenBlackDollars();
    }

    public void PurchaseOneHundredBlackDollars()
    {
        InAppPurchaseManager.Instance.PurchaseOneHundredBlackDollars();
    }

    public void PurchaseFiveHundredBlackDollars()
    {
        InAppPurchaseManager.Instance.PurchaseFiveHundredBlackDollars();
    }

    /// <summary>
    /// The balance follows the bank while the dialog is open, so a delivered purchase shows.
    /// </summary>
    void Update()
    {
        if (TibProxy.gameState != null)
        {
            blackDollarsLabel.text = string.Format("{0:#,##0} BlackDollars", TibProxy.gameState.Bank.BlackDollars);
        }
    }

    protected override void OnRegisterEventHandlers()
    { }

    protected override void OnUnRegisterEventHandlers()
    { }
}
