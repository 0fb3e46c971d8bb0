/*
 * Holds the data for one row of the player directory, either a heading or an online player, and
 * applies it to a pooled entry cell when the base class binds one. Player rows use the name as
 * both display text and chat address, and the label shows a markup-formatted version of the name.
 * Clicks are forwarded to whichever index set onCellClickedAction, and long presses on player rows
 * send a who-query chat command.
 */
#region usings

using System;
using System.Text;

using UnityEngine;
using Spellbook.Unity.SBUI;

using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Unity;

#endregion

public class PlayerDirectoryCellInfo : ScrollViewCellInfoBase<ClientPlayer, PlayerDirectoryEntryCell>
{
    private int _cellOrder;
    private string _formattedText;

    public ClientPlayer player
    {
        get { return mCellData; }
    }
    public string address { get; private set; }
    public bool isHeading { get; private set; }
    public string text { get; private set; }
    public int cellOrder
    {
        get { return _cellOrder; }
        // The order doubles as the base sprite depth; a bound cell is updated at once, otherwise
        // SetVisuals applies it on bind. Order 0 marks the first row of the filtered list.
        set
        {
            _cellOrder = value;
            if (mCellInstance != null)
            {
                mCellInstance.SetSpriteDepth(_cellOrder);
                mCellInstance.isHead = cellOrder == 0;
            }
        }
    }
    public Action<PlayerDirectoryCellInfo> onCellClickedAction;

    /// <summary>
    /// A heading that also opens chat input to chatAddress when clicked; plain headings leave
    /// address null, so clicking them does nothing.
    /// </summary>
    public PlayerDirectoryCellInfo(Transform prefab, string headingText, string chatAddress)
        : this(prefab, headingText)
    {
        address = chatAddress;
    }

    public PlayerDirectoryCellInfo(Transform prefab, string headingText)
        : base(prefab, null)
    {
        text = headingText;
        _formattedText = headingText;
        isHeading = true;
    }

    public PlayerDirectoryCellInfo(Transform prefab, ClientPlayer data)
        : base(prefab, data)
    {
        text = data.Name;
        address = data.Name;
        _formattedText = GetFormattedName(data);
    }

    public void SetDisplayText(string txt, string chatAddress)
    {
        _formattedText = txt;
        address = chatAddress;
    }

    public void SetDisplayText(string txt)
    {
        _formattedText = txt;
    }

    protected override void SetVisuals(PlayerDirectoryEntryCell cell)
    {
        // Here only a heading at order 0 gets the head styling, while the cellOrder setter marks
        // any order-0 row.
        cell.isHead = isHeading && cellOrder == 0;
        cell.label.text = _formattedText;
        cell.SetSpriteDepth(cellOrder);

        EventDelegate.Add(cell.onClick, OnCellClicked);
        // Headings have no player, so only player rows get the long-press handler.
        if (player != null)
            EventDelegate.Add(cell.onLongPress, OnCellLongPress);
    }

    protected void OnCellClicked()
    {
        if (onCellClickedAction != null)
            onCellClickedAction(this);
    }

    protected void OnCellLongPress()
    {
        if (TibProxy.Instance != null
            && TibProxy.gameState != null
            && TibProxy.gameState.IsLoggedIn
            && player != null)
        {
            var chatMessage = ":who " + player.Name;
            Log.D(this, "OnCellLongPress()", "Sending chat command: " + chatMessage);
            TibProxy.gameState.DoChat(chatMessage, ChatType.Personal);
        }
    }
    
    private static string GetFormattedName(ClientPlayer p)
    {
        var txt = new StringBuilder(256);
        p.AppendName(txt, true);
        Markup.GetNGUI(txt);
        // end formatting
        txt.Append("[-][-][-][/b][/i][/u][/s]");
        return txt.ToString();
    }
}
