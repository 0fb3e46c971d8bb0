/*
 * Lays out chat paragraphs in a pooled scroll view and keeps their font size in line with the
 * player's setting. A new paragraphFontSize goes to the measuring prefab and to every child cell,
 * and then each paragraph is re-measured and repositioned. Layout stacks paragraphs vertically
 * from the content pivot, measured at the panel's width, and it is left to the base while the view
 * is moving or pressed.
 */
using UnityEngine;
using MisaTix.Unity;

public class ChatScrollView : PooledScrollViewBase<ChatParagraphCellInfo>
{
	private int _paragraphFontSize;

    public UIToggle scrollLockToggle;
    private ChatParagraphCell _prefParagraph;

	public int paragraphFontSize
	{
		get { return _paragraphFontSize; }
		set
		{
			if (value != _paragraphFontSize)
			{
                _paragraphFontSize = value;
                UpdateFontSize();
            }
		}
	}

    /// <summary>
    /// Re-measuring comes after the prefab and the cells get the new size, because each info
    /// measures on its pooled cell or on the prefab.
    /// </summary>
    [ContextMenu("UpdateFontSize")]
    public void UpdateFontSize()
    {
        _prefParagraph.fontSize = _paragraphFontSize;
        var cells = GetComponentsInChildren<ChatParagraphCell>(true);
        foreach (var chatParagraphCell in cells)
        {
            chatParagraphCell.fontSize = _paragraphFontSize;
        }
        // Font sizes are applied even when there is no data yet; only the re-measuring needs data.
        // An empty channel's values stay null until its first paragraph.
        if (data == null || data.values == null)
            return;

        foreach (var chat in data.values)
        {
            chat.UpdateDimensions();
        }
        OnResetCellPositions();
    }

	protected override void OnUpdateCellPositions()
	{
		// While the view is moving or pressed, only the base update runs; the full relayout waits
		// until the view is at rest.
		if (isMoving || mPressed)
		{
			base.OnUpdateCellPositions();
            UpdatePosition();
            return;
		}

        ResetPosition();
        UpdateCellPositions();
        InvalidateBounds();
        UpdateVisibleCellData();
        ResetPosition();
	}

	protected override void UpdateCellPositions()
	{
		// Like the base: an empty channel has no values yet.
		if (data.values == null) return;
		var pos = Vector3.zero;
		var corners = panel.localCorners;

		foreach (var chat in data.values)
		{
			chat.UpdateAvaliableWidth(Mathf.RoundToInt(panel.width));
			// Example for Top: pos.y 0, a 40-high cell (extents.y 20) and padding 4 put that
			// cell's centre at -20 and move pos.y to -44 for the next one. Pivots without a case
			// leave positions unchanged.
			switch (contentPivot)
			{
                case UIWidget.Pivot.Top:
                    chat.localPosition = pos - new Vector3(0.0f, chat.extents.y);
                    pos -= new Vector3(0.0f, (2.0f * chat.extents.y) + cellPadding.y);
                    break;
                case UIWidget.Pivot.Bottom:
                    chat.localPosition = pos + new Vector3(0.0f, chat.extents.y);
                    pos += new Vector3(0.0f, (2.0f * chat.extents.y) + cellPadding.y);
                    break;
                case UIWidget.Pivot.BottomLeft:
                    // corners[0] is the panel's bottom-left corner, so adding half the cell's
                    // width lines up the cell's left edge with the panel.
                    pos.x = corners[0].x + chat.extents.x;
                    chat.localPosition = pos + new Vector3(0.0f, chat.extents.y);
                    pos += new Vector3(0.0f, (2.0f * chat.extents.y) + cellPadding.y);
                    break;
			}
		}
	}

	protected override void OnInit()
	{
        var chatDialog = NGUITools.FindInParents<ChatDialog>(this.gameObject);
        _prefParagraph = chatDialog.prefParagraph.GetComponent<ChatParagraphCell>();
    }

	protected override void Start()
	{
		base.Start();
		if (TibProxy.mySettings != null)
		{
			paragraphFontSize = TibProxy.mySettings.Social.chatFontSize;
            // Called again explicitly because the setter skips the update when the saved size
            // equals the current one.
            UpdateFontSize();
		}
	}
}
