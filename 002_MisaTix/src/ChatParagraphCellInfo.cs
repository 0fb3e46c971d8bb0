using System.Text;
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Client.Events;

public class ChatParagraphCellInfo : ScrollViewCellInfoBase<GameEventArgs, ChatParagraphCell>
{
	private readonly string _formattedText;
	private Vector3 _extents;
	private int _width;
	private int _height;

	public override Vector3 extents
	{
		get { return _extents; }
	}

	public string formattedText
	{
		get { return _formattedText; }
	}

	public int width
	{
		get { return _width; }
		set
		{
			if (_width != value)
			{
                _width = value;
                // Extents are half the size, so a width of 300 gives extents.x = 150.
                _extents.x = _width / 2.0f;
			}
		}
	}

	public int height
	{
		get { return _height; }
		set
		{
			if (_height != value)
			{
                _height = value;
                _extents.y = _height / 2.0f;
			}
		}
	}

	public ChatParagraphCellInfo(Transform prefab, GameEventArgs e, int initialWidth) : base(prefab, e)
	{
        // The text is formatted once here; only the width and height are measured again later.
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

	public void UpdateAvaliableWidth(int avaliableWidth)
	{
		if (avaliableWidth != width)
		{
			UpdateDimensions(avaliableWidth);
		}
	}

    public void UpdateFontSize(int newFontSize)
    {
		if (mCellInstance)
		{
			mCellInstance.fontSize = newFontSize;
			UpdateDimensions(width);
		}
		else
		{
			// Measure on the prefab with the new font size, then restore its original size.
			var prefabLabel = cellPrefab.GetComponent<ChatParagraphCell>().paragraph;
			var prevFontSize = prefabLabel.fontSize;
			prefabLabel.fontSize = newFontSize;
			UpdateDimensions(width);
			prefabLabel.fontSize = prevFontSize;
		}
    }
	
	public void UpdateDimensions()
	{
        UpdateDimensions(width);
    }

    public void UpdateDimensions(int pWidth)
    {
        var cellInst = mCellInstance ?? cellPrefab.GetComponent<ChatParagraphCell>();
        // With no pooled instance, the text is measured on the prefab's own cell component, so
        // that component has to be restored afterwards.
        var prevWidth = cellInst.paragraph.width;
        cellInst.paragraph.width = pWidth;
        cellInst.paragraph.text = formattedText;
        // Reading processedText makes the label lay out the new text, so the width and height read
        // next match it.
        var pText = cellInst.paragraph.processedText;
        width = cellInst.paragraph.width;
        height = cellInst.paragraph.height;

		// Prevents a memory leak where drawcalls still exist for cell instance prefab
		// even though we're just using it to measure the "would-be" dimensions of our
		// formatted text.
        if ( mCellInstance == null )
        {
            // reset measuring cell to prefab's original values
            // if mCellInstance (the actual cell instance from pool) exists, we don't
            // need to reset it because the prefab is never very actually modified
            cellInst.paragraph.width = prevWidth;
            cellInst.paragraph.text = string.Empty;
        }
    }

	static string GetFormattedText(GameEventArgs e)
	{
        var stringBuilder = new StringBuilder(256);
        e.AppendText(stringBuilder);
        Markup.GetNGUI(stringBuilder);
        // Closes up to three colour levels plus bold, italic, underline and strikethrough left
        // open by the event text.
        stringBuilder.Append("[-][-][-][/b][/i][/u][/s]");
        return stringBuilder.ToString();
	}
}
