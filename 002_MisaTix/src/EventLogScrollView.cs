/*
 * Pooled scroll view for the event log. OnInit builds the row collection from the inspector limits
 * and takes the entry prefab from the EventLog singleton, so that singleton must exist first. Each
 * layout pass runs the collection's Cleanup, re-measures rows when the rounded panel width has
 * changed, and stacks rows outward from the pivot.
 */
using MisaTix.Library;
using MisaTix.Unity;
using UnityEngine;

public class EventLogScrollView : PooledScrollViewBase<EventLogCellInfo>
{
    public int stickDuration = 6;
    public int historyLimit = 10;
    public int purgeSize = 5;
    public Vector2 cellOffset = Vector2.zero;

    private int _fontSize;
    private EventLogEntryCell _prefEntry;
    private int _panelWidth;

    public int fontSize 
    { 
        get { return _fontSize; } 
        // Applies the size to the prefab and every cell, re-measures all rows, then lays the rows
        // out again and refreshes the visible cells.
        set 
        { 
            _fontSize = value;
            UpdateFontSize();
            ResetPosition();
            UpdateCellPositions();
            InvalidateBounds();
            UpdateVisibleCellData();
            ResetPosition();
        }
    }


    private void UpdateFontSize()
    {
        _prefEntry.fontSize = _fontSize;
        
        // The true argument also picks up inactive pooled cells.
        foreach ( EventLogEntryCell cell in GetComponentsInChildren<EventLogEntryCell>(true) )
        {
            cell.fontSize = _fontSize;
        }

        if ( data != null )
        {
            foreach ( EventLogCellInfo cell in data.values )
            {
                cell.UpdateDimensions();
            }
        }
    }


    protected override void UpdateCellPositions()
    {
        ((EventLogCellInfoCollection)data).Cleanup();

        Vector3 cellPos = Vector3.zero;
        bool updateCellDimensions = (_panelWidth != Mathf.RoundToInt(panel.width));
        _panelWidth = Mathf.RoundToInt(panel.width);

        foreach ( EventLogCellInfo cellInfo in data.values )
        {
            if ( updateCellDimensions )
            {
                cellInfo.UpdateDimensions(_panelWidth);
            }

            switch ( contentPivot )
            {
                case UIWidget.Pivot.Top:
                    // The top pivot stacks rows downward: with heights 20 and 30, cellPadding.y 2
                    // and a zero offset, the row centers land at -10 and -37.
                    cellInfo.localPosition = cellPos - new Vector3(-cellPadding.x + cellOffset.x, cellInfo.extents.y + cellOffset.y);
                    cellPos -= new Vector3(0, 2f * cellInfo.extents.y + cellPadding.y);
                    break;

                case UIWidget.Pivot.Bottom:
                    cellInfo.localPosition = cellPos + new Vector3(cellPadding.x + cellOffset.x, cellInfo.extents.y + cellOffset.y);
                    cellPos += new Vector3(0, 2f * cellInfo.extents.y + cellPadding.y);
                    break;
            }
        }
    }


    protected override void OnInit()
    {
        EventLogCellInfoCollection cellInfoList = new EventLogCellInfoCollection(historyLimit, purgeSize, stickDuration);
        data = cellInfoList;

        _prefEntry = EventLog.Instance.prefEventLogEntry.GetComponent<EventLogEntryCell>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Settings can be null before login, and in that case the font size is left unchanged.
        if ( TibProxy.mySettings != null )
        {
            _fontSize = TibProxy.mySettings.Social.eventLogFontSize;
            UpdateFontSize();
        }
    }
}
