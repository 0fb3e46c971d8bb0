using System;
using MisaTix.Library.Client;
using MisaTix.Unity.UI;

/// <summary>
/// Trade with another player: shows who the trade is with. Opened with ShowDialog(player). The
/// game state has no trade request to send.
/// </summary>
public class TradeDialog : DialogBase
{
    public UILabel playerName;

    /// <summary>
    /// args[0] must be the ClientPlayer.
    /// </summary>
    protected override bool ProcessArgs(object[] args)
    {
        if (args.Length != 1)
        {
            throw new ArgumentException("Expected args length is 1");
        }
        playerName.text = ((ClientPlayer)args[0]).Name;
        return true;
    }

    protected override void OnHide()
    {
        base.OnHide();
        playerName.text = string.Empty;
    }

    protected override void OnRegisterEventHandlers()
    { }

    protected override void OnUnRegisterEventHandlers()
    { }
}
