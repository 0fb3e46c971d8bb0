using MisaTix.Unity.UI;

/// <summary>
/// Popup shown on top when the player lacks BlackDollars; the caller writes messageText after
/// ShowDialogAsPopup.
/// </summary>
public class BlackDollarPopupDialog : DialogBase
{
    public UILabel messageText;

    protected override void OnHide()
    {
        base.OnHide();
        messageText.text = string.Empty;
    }

    protected override void OnRegisterEventHandlers()
    { }

    protected override void OnUnRegisterEventHandlers()
    { }
}
