using System;
using MisaTix.Library.Entities;
using MisaTix.Unity.UI;

/// <summary>
/// Resource transfer to another ship: shows the receiving ship. Opened with ShowDialog(ship). The
/// game state has no transfer request to send.
/// </summary>
public class TransferResourcesDialog : DialogBase
{
    public UILabel targetName;

    /// <summary>
    /// args[0] must be the receiving Ship.
    /// </summary>
    protected override bool ProcessArgs(object[] args)
    {
        if (args.Length != 1)
        {
            throw new ArgumentException("Expected args length is 1");
        }
        targetName.text = ((Ship)args[0]).Title ?? string.Empty;
        return true;
    }

    protected override void OnHide()
    {
        base.OnHide();
        targetName.text = string.Empty;
    }

    protected override void OnRegisterEventHandlers()
    { }

    protected override void OnUnRegisterEventHandlers()
    { }
}
