using UnityEngine;
using MisaTix.Unity;

/// <summary>
/// Lays out chat paragraph cells in a pooled scroll view and applies the chat font size. A font
/// size change reaches the prefab paragraph, every child cell, and each cell record, which
/// remeasures itself before positions are reset. Layout walks the data in order and stacks each
/// cell by its height plus padding from a cursor that starts at zero. The cursor grows downward for
/// a Top pivot and upward for bottom pivots. UpdateFontSize depends on _prefParagraph, which OnInit
/// fills from the enclosing ChatDialog.
/// </summary>
public class ChatScrollView : PooledScrollViewBase<ChatParagraphCellInfo>
{
    public UIToggle scrollLockToggle;

    private int _paragraphFontSize;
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

    [ContextMenu("UpdateFontSize")]
    public void UpdateFontSize()
    {
        _prefParagraph.fontSize = _paragraphFontSize;

        // Passing true includes inactive children, so pooled hidden cells also get the new size.
        var cells = GetComponentsInChildren<ChatParagraphCell>(true);
        foreach (ChatParagraphCell cell in cells)
        {
            cell.fontSize = _paragraphFontSize;
        }

        // With no data yet, only the cell components are updated.
        if(data == null) { return; }
        foreach(ChatParagraphCellInfo cellInfo in data.values)
        {
            cellInfo.UpdateDimensions();
        }

        OnResetCellPositions();
    }

    protected override void OnUpdateCellPositions()
    {
        // While dragging or moving, layout is left to the base class. Otherwise a full pass runs:
        // reset the position, place the cells, refresh the bounds and visible data, and reset
        // again.
        if (isMoving || mPressed)
        {
            base.OnUpdateCellPositions();
            this.UpdatePosition();
        }
        else
        {
            ResetPosition();
            UpdateCellPositions();
            InvalidateBounds();
            UpdateVisibleCellData();
            ResetPosition();
        }
    }

    protected override void UpdateCellPositions()
    {
        var curPos = Vector3.zero;
        var corners = panel.localCorners;
        foreach (ChatParagraphCellInfo item in data.values)
        {
            // Each cell gets the panel width rounded to whole units, and remeasures only if that
            // width changed.
            item.UpdateAvaliableWidth(Mathf.RoundToInt(panel.width));
            switch (contentPivot)
            {
                case UIWidget.Pivot.Top:
                    // For example, with cell height 40 (extents.y 20) and padding 4, the first
                    // cell centres at y = -20 and the cursor moves to -44.
                    item.localPosition = curPos - new Vector3(0.0f, item.extents.y);
                    curPos -= new Vector3(0.0f, 2.0f * item.extents.y + cellPadding.y);
                    break;
                case UIWidget.Pivot.Bottom:
                    item.localPosition = curPos + new Vector3(0.0f, item.extents.y);
                    curPos += new Vector3(0.0f, 2.0f * item.extents.y + cellPadding.y);
                    break;
                case UIWidget.Pivot.BottomLeft:
                    // Also sets x so the cell's left edge sits on the panel's first local corner.
                    curPos.x = corners[0].x + item.extents.x;
                    item.localPosition = curPos + new Vector3(0.0f, item.extents.y);
                    curPos += new Vector3(0.0f, 2.0f * item.extents.y + cellPadding.y);
                    break;
            }
        }
    }

    protected override void OnInit()
    {
        var dlg = NGUITools.FindInParents<ChatDialog>(gameObject);
        _prefParagraph = dlg.prefParagraph.GetComponent<ChatParagraphCell>();
    }

    protected override void Start()
    {
        base.Start();

        // Applies the saved chat font size once settings exist. The setter updates only when the
        // value differs, and the explicit call covers an equal value.
        if(TibProxy.mySettings != null)
        { 
            var fontSize = TibProxy.mySettings.Social.chatFontSize;
            paragraphFontSize = fontSize;
            UpdateFontSize();
        }
    }
}
