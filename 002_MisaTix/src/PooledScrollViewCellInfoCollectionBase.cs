/*
 * Stores cell infos in a list for order and a dictionary keyed by each info's cellData to reject
 * duplicates, and exposes values as a list snapshot of GetValues(). Add, Remove and Clear only
 * raise private flags. Reading values, dataWasModified or dataWasReset calls
 * EvaluateValuesExpression, which rebuilds the snapshot on the first read of a later frame after a
 * change and stamps that frame. Both flags then read true for the rest of that frame. Until the
 * first change, values is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public abstract class PooledScrollViewCellInfoCollectionBase<T> : IPooledScrollViewCellInifoCollection<T> where T : class,IScrollViewCellInfo
{
    public int Count
    {
        get { return mInfoList.Count; }
    }

    private bool _dataWasReset;
    private int _dataResetFrame;
    /// <summary>
    /// Setting it true also raises the modified flag, because EvaluateValuesExpression rebuilds
    /// only when the modified flag is set.
    /// </summary>
    public virtual bool dataWasReset
    {
        get
        {
            EvaluateValuesExpression();
            return (_dataResetFrame == _lastFrameEvaluated);
        }
        protected set
        {
            _dataWasReset = value;
            if (_dataWasReset)
            {
                _dataWasModified = true; 
            }
        }
    }

    private bool _dataWasModified;
    private int _dataModifiedFrame;
    public virtual bool dataWasModified
    {
        get
        {
            EvaluateValuesExpression();
            return (_dataModifiedFrame == _lastFrameEvaluated);

        }
        set { _dataWasModified = value; }
    }
    private List<T> _evaluatedValues;

    public virtual T first
    {
        get { return values.FirstOrDefault(); }
    }

    public virtual T last
    {
        get { return values.LastOrDefault(); }
    }

    protected readonly IList<T> mInfoList;
    protected readonly Dictionary<object, T> mInfoLookup; 

    public IEnumerable<T> values
    {
        get
        {
            EvaluateValuesExpression();
            return _evaluatedValues;
        }
    }

    protected abstract IEnumerable<T> GetValues();

    protected PooledScrollViewCellInfoCollectionBase()
    {
        mInfoList = new List<T>();
        mInfoLookup = new Dictionary<object, T>();
        // Int32.MinValue guarantees the first evaluation counts as a new frame.
        _lastFrameEvaluated = Int32.MinValue;
    }

    private int _lastFrameEvaluated;
    /// <summary>
    /// If something was read earlier in frame 10 and Add then runs in frame 10, later reads that
    /// frame see the old snapshot. The first read in frame 11 rebuilds, stamps frame 11 and clears
    /// the pending flags, so dataWasModified is true throughout frame 11 only.
    /// </summary>
    private void EvaluateValuesExpression()
    {
        if (_lastFrameEvaluated != UnityEngine.Time.frameCount && _dataWasModified)
        {
            _evaluatedValues = GetValues().ToList();
            if (_dataWasModified)
            {
                _dataModifiedFrame = UnityEngine.Time.frameCount;
            }
            if (_dataWasReset)
            {
                _dataResetFrame = UnityEngine.Time.frameCount; 
            }
            _dataWasModified = false;
            _dataWasReset = false;
        }
        _lastFrameEvaluated = UnityEngine.Time.frameCount;
    }


    /// <summary>
    /// An info whose cellData key is already present is ignored; the dictionary does not accept a
    /// null key, so cellData must be set before adding.
    /// </summary>
    public virtual void Add(T cellInfo)
    {
        if (!mInfoLookup.ContainsKey(cellInfo.cellData))
        {
            mInfoList.Add(cellInfo);
            mInfoLookup.Add(cellInfo.cellData, cellInfo);
            dataWasModified = true; 
        }
    }

    /// <summary>
    /// The key decides membership, but the list removal uses the passed instance itself.
    /// </summary>
    public virtual void Remove(T cellInfo)
    {
        if (mInfoLookup.ContainsKey(cellInfo.cellData))
        {
            if (MisaTix.Unity.TibProxy.Instance.isInDebugMode)
            {
                CheckConsistency(cellInfo);
            }

            mInfoLookup.Remove(cellInfo.cellData);
            mInfoList.Remove(cellInfo);
            dataWasModified = true;
        }
    }

    public virtual void Clear()
    {
        mInfoLookup.Clear();
        mInfoList.Clear();
        dataWasReset = true;
    }


    public class InconsistentDataException : Exception
    {
        public InconsistentDataException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Throws only when the list and the lookup disagree about the info, logging the error before
    /// throwing.
    /// </summary>
    private void CheckConsistency(T cellInfo)
    {
        bool inList = mInfoList.Contains(cellInfo);
        bool inLookup = mInfoLookup.ContainsKey(cellInfo.cellData);

        if (inList && !inLookup)
        {
            var error = new InconsistentDataException("cellInfo exists in _infoList but not in _infoLookup");
            MisaTix.Library.Log.E(this, "Add(IScrollListCellInfo)", error);
            throw error;
        }
        if (inLookup && !inList)
        {
            var error = new InconsistentDataException("cellInfo exists in _infoLookup but not in _infoList");
            MisaTix.Library.Log.E(this, "Add(IScrollListCellInfo)", error);
            throw error;
        }
    }
}
