/*
 * Holds the data and measured size for one event-log row, so the pooled scroll view can lay out
 * rows without live widgets. The constructor formats the event text once and marks certain chat
 * types as sticky. It then measures the row by running the text through a UILabel at the given
 * width. UpdateDimensions can be run again when the width or font changes. SetVisuals later copies
 * the cached text, size and position onto whichever pooled cell is assigned.
 */
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Client.Events;
using MisaTix.Unity;
using UnityEngine;

public class EventLogCellInfo : ScrollViewCellInfoBase<GameEventArgs, EventLogEntryCell>
{
    private Vector3 _extents;
    private int _width;
    private int _height;

    private readonly string _formattedText;
    public bool isSticky { get; private set; }

    public override Vector3 extents { get { return _extents; } }

    
    /// <summary>
    /// Setting width or height also keeps extents at half that size, for example width 300 gives
    /// extents.x 150, and an unchanged value is skipped.
    /// </summary>
    public int width 
    { 
        get { return _width; } 
        set 
        { 
            if ( _width != value )
            {
                _width = value;
                _extents.x = _width / 2f;
            }
        }
    }

    
    public int height 
    { 
        get { return _height; } 
        set 
        { 
            if ( _height != value )
            {
                _height = value;
                _extents.y = _height / 2f;
            }
        }
    }


    public EventLogCellInfo(Transform prefab, GameEventArgs data, int initialWidth) : base(prefab, data)
    {
        _formattedText = GetFormattedText(data);
        
        if ( mCellData.EventType == GameEventType.Chat )
        {
            ChatEventArgs chatArgs = mCellData as ChatEventArgs;

            isSticky = false;
            if ( chatArgs != null )
            {
                // Only these seven chat types stick; other chat types and all non-chat events stay
                // non-sticky.
                isSticky = (chatArgs.Type == ChatType.Win) || 
                           (chatArgs.Type == ChatType.Ascension) ||
                           (chatArgs.Type == ChatType.Stats) ||
                           (chatArgs.Type == ChatType.BattleReport) ||
                           (chatArgs.Type == ChatType.Quest) ||
                           (chatArgs.Type == ChatType.Dump) ||
                           (chatArgs.Type == ChatType.Experienced);
            }
        }

        UpdateDimensions(initialWidth);
    }


    public void UpdateDimensions()
    {
        UpdateDimensions(width);
    }

    
    public void UpdateDimensions(int pWidth)
    {
        // With no pooled instance assigned, the prefab's own label is borrowed only to measure the
        // text.
        EventLogEntryCell cell = mCellInstance ?? cellPrefab.GetComponent<EventLogEntryCell>();
        cell.entry.width = pWidth;
        cell.entry.text = _formattedText;
        // Force UILabel next to update and calculate text size
        string s = cell.entry.processedText;
        width = pWidth;
        height = cell.entry.height;

        if ( mCellInstance == null )      // we were showing the prefab, so clean up after ourselves
        {
            cell.entry.text = string.Empty;
        }
    }


    protected override void SetVisuals(EventLogEntryCell cell)
    {
        cell.entry.text = _formattedText;
        cell.entry.width = width;
        cell.entry.height = height;
        cell.transform.localPosition = localPosition;
    }


    private static string GetFormattedText(GameEventArgs e)
    {
        StringBuilder formattedText = new StringBuilder(256);

        e.AppendText(formattedText);
        Markup.GetNGUI(formattedText);
        // Closes NGUI color, bold, italic, underline and strike tags, so formatting left open by
        // the event text does not carry past this row.
        formattedText.Append( "[-][-][-][/b][/i][/u][/s]" );

        return formattedText.ToString();
    }
}
