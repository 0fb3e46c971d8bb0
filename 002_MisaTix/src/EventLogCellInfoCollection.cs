/*
 * Keeps event-log rows in arrival order plus at most one sticky row, and gives the scroll view a
 * snapshot that is rebuilt at most once per frame. Add, Remove, Clear and Cleanup mark the data as
 * modified. The next read of values, first, last or the flags in a later frame rebuilds the
 * snapshot: the sticky row comes first, then history from newest to oldest. Cleanup releases the
 * sticky row into history once its time runs out and trims the oldest rows.
 */
using System.Collections.Generic;
using System.Linq;
using MisaTix.Unity;
using UnityEngine;

public class EventLogCellInfoCollection : IPooledScrollViewCellInifoCollection<EventLogCellInfo>
{
    private int _dataResetFrame;
    private bool _dataWasReset;
    private int _dataModifiedFrame;
    private bool _dataWasModified;
    private int _maxHistory;
    private int _purgeSize;
    private int _stickDuration;
    private EventLogCellInfo _stuckCell;
    private float _unstickTime;

    public int Count { get { return _eventHistory.Count; } }
    /// <summary>
    /// True only during the frame in which a rebuild ran. For example, an Add in frame 10 and a
    /// read in frame 12 rebuild in frame 12, so the flag is true for the rest of frame 12 and false
    /// from frame 13.
    /// </summary>
    public bool dataWasReset 
    { 
        get { EvaluateValuesExpression(); return _dataResetFrame == _lastValuesEvaluationFrame; }
        protected set { _dataWasReset = value; if ( _dataWasReset ) dataWasModified = true; }    // Reset implies modified
    }
    public bool dataWasModified 
    { 
        get { EvaluateValuesExpression(); return _dataModifiedFrame == _lastValuesEvaluationFrame; }
        private set { _dataWasModified = value; }
    }
    public EventLogCellInfo first { get { return values.FirstOrDefault(); } }
    public EventLogCellInfo last { get { return values.LastOrDefault(); } }

    private int _lastValuesEvaluationFrame = int.MinValue;
    private readonly List<EventLogCellInfo> _eventHistory = new List<EventLogCellInfo>(200);
    private readonly List<EventLogCellInfo> _values = new List<EventLogCellInfo>(200);
    

    public IEnumerable<EventLogCellInfo> values
    {
        get
        {
            EvaluateValuesExpression();
            return _values;
        }
    }


    public EventLogCellInfoCollection(int maxHistory, int purgeSize, int stickDuration)
    {
        _maxHistory = maxHistory;
        _purgeSize = purgeSize;
        _stickDuration = stickDuration;
    }

    private void EvaluateValuesExpression()
    {
        // The frame is stamped even when no rebuild runs, so a change made after a read in the
        // same frame only shows in the next frame.
        if ( _lastValuesEvaluationFrame != Time.frameCount && _dataWasModified)
        {
            _lastValuesEvaluationFrame = Time.frameCount;

            if ( _dataWasModified )    _dataModifiedFrame = _lastValuesEvaluationFrame;
            if ( _dataWasReset )       _dataResetFrame = _lastValuesEvaluationFrame;

            _values.Clear();

            if ( _stuckCell != null )
            {
                _values.Add(_stuckCell);
            }

            for ( int i = (_eventHistory.Count - 1); (i >= 0); --i )
            {
                _values.Add( _eventHistory[i] );
            }

            _dataWasModified = false;
            _dataWasReset = false;
        }

        _lastValuesEvaluationFrame = Time.frameCount;
    }


    public void Add( EventLogCellInfo cellInfo )
    {
        // A new sticky row pushes the current sticky row into history as a normal row.
        if ( cellInfo.isSticky )
        {
            if ( _stuckCell != null )
            {
                _eventHistory.Add( _stuckCell );
            }

            _stuckCell = cellInfo;
            // RealTime.time counts seconds, so stickDuration is a number of seconds.
            _unstickTime = RealTime.time + _stickDuration;
        }
        else
        {
            _eventHistory.Add(cellInfo);
        }

        dataWasModified = true;
    }


    public void Remove(EventLogCellInfo cellData)
    {
        if ( _stuckCell == cellData )
        {
            _stuckCell = null;
        }
        else
        {
            _eventHistory.Remove(cellData);
        }

        dataWasModified = true;
    }


    public void Clear()
    {
        _eventHistory.Clear();
        dataWasReset = true;
    }


    public bool Cleanup()
    {
        if ( (_stuckCell != null) && (_unstickTime < RealTime.time) )
        {
            // The expired sticky row is appended at the end, so it shows as the newest history
            // row.
            _eventHistory.Add( _stuckCell );
            _stuckCell = null;
            dataWasModified = true;
        }

        if ( _eventHistory.Count >= _maxHistory )
        {
            // Removes the oldest rows until fewer than maxHistory remain: with a limit of 10 and
            // 12 rows, three are removed, leaving 9.
            while ( _eventHistory.Count >= _maxHistory )
            {
                _eventHistory.RemoveAt(0);
            }

            return true;
        }

        return false;
    }
}
