/*
 * Holds one chat message as a scroll-view cell record. The constructor turns the event's text into
 * NGUI markup once and caches it. Its size is measured by laying that text out in a paragraph
 * label, using the live cell when there is one and the prefab otherwise. The width and height
 * setters keep extents at half the measured size, and the scroll view uses extents to stack cells.
 * SetVisuals copies the cached text, size and stored position onto a cell.
 */
using System.Text;
using UnityEngine;
using MisaTix.Unity;
using MisaTix.Library.Client.Events;
using MisaTix.Library;

public class ChatParagraphCellInfo : ScrollViewCellInfoBase<GameEventArgs, ChatParagraphCell>
{
    /// <summary>
    /// Computed once in the constructor and never changed, so a font or width change remeasures the
    /// same text.
    /// </summary>
    private readonly string _formattedText;
    private Vector3 _extents;
    private int _width;
    private int _height;
    
    public override Vector3 extents { get { return _extents; } }
    
    public string formattedText { get { return _formattedText; } }

    public int width
    {
        get
        {
            return _width;
        }
        set
        {
            if (_width != value)
            {
                _width = value;
                // Extents are half the size: a width of 300 gives extents.x of 150.
                _extents.x = _width / 2.0f;
            }
        }
    }

    public int height
    {
        get
        {
            return _height;
        }
        set
        {
            if (_height != value)
            {
                _height = value;
                _extents.y = _height / 2.0f;
            }
        }
    }

    public ChatParagraphCellInfo(Transform prefab, GameEventArgs e, int initialWidth) : base(prefab,e)
    {
        _formattedText = GetFormattedText(e);
        UpdateDimensions(initialWidth);
    }

    protected override void SetVisuals(ChatParagraphCell cell)
    {
        cell.paragraph.text = formattedText;
        cell.paragraph.width = width;
        cell.paragraph.height = height;
        cell.transform.localPosition = localPosition;
    }

    /// <summary>
    /// Skips relayout when the width already matches. UpdateFontSize always remeasures, because a
    /// new font changes the height at the same width.
    /// </summary>
    public void UpdateAvaliableWidth(int avaliableWidth)
    {
        if (avaliableWidth != width)
        {
            UpdateDimensions(avaliableWidth);
        }
    }

    public void UpdateFontSize(int newFontSize)
    {
        if(mCellInstance)
        {
            mCellInstance.fontSize = newFontSize;
        }
        UpdateDimensions(width);
    }

    public void UpdateDimensions()
    {
        UpdateDimensions(width);
    }

    public void UpdateDimensions(int pWidth)
    {
        // Measures with the live cell if one exists, or else with the prefab's component, which is
        // changed for the measurement and restored below.
        ChatParagraphCell parPref = mCellInstance ?? cellPrefab.GetComponent<ChatParagraphCell>();
        var oldWidth = parPref.paragraph.width;
        parPref.paragraph.width = pWidth;
        parPref.paragraph.text = formattedText;

        var pText = parPref.paragraph.processedText;

        // Width and height are read back from the label after it has laid out the text. The
        // setters touch extents only when a value changes.
        width = parPref.paragraph.width;
        height = parPref.paragraph.height;

        // Without a live cell, the shared prefab gets back its old width and empty text, so it
        // doesn't keep this message's layout.
        if(mCellInstance == null)
        {
            parPref.paragraph.width = oldWidth;
            parPref.paragraph.text = string.Empty;
        }
    }

    private static string GetFormattedText(GameEventArgs e)
    {
        var sb = new StringBuilder(256);
        e.AppendText(sb);
        Markup.GetNGUI(sb);
        // Appends closers for colour and style tags, so tags that the message leaves open end
        // here.
        sb.Append("[-][-][-][/b][/i][/u][/s]");

        return sb.ToString();
    }
}
