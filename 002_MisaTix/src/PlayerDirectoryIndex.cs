/*
 * Builds the ordered list of directory rows for one filtered view of the online players. Player
 * data lives in static collections shared by every index: a map of cell infos by player ID plus
 * moderator and friend lists. Each constructed index registers in a static list, so Add, Remove
 * and Clear on any one notify all of them and mark them modified. The values list is rebuilt
 * lazily, at most once per frame: moderators and friends under headings, then each subclass's
 * FilteredValues. Subclasses supply the filter and may track changes through OnAdd, OnRemove and
 * OnClear.
 */
#region usings
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Spellbook.Unity;
using MisaTix.Library;
using MisaTix.Library.Client;
using TibProxy = MisaTix.Unity.TibProxy;
#endregion

// Dispose removes the instance from the shared list of directory indexes.
public abstract class PlayerDirectoryIndex : IDisposable, IPooledScrollViewCellInifoCollection<PlayerDirectoryCellInfo> {
    // ------------------------------------------------------
    // Static members
    protected static readonly Dictionary<int, PlayerDirectoryCellInfo> OnlinePlayerInfos =
        new Dictionary<int, PlayerDirectoryCellInfo>(1000);
    protected static readonly List<PlayerDirectoryCellInfo> ModList = new List<PlayerDirectoryCellInfo>();
    protected static readonly List<PlayerDirectoryCellInfo> FriendsList = new List<PlayerDirectoryCellInfo>();
    private static readonly List<PlayerDirectoryIndex> DirectoryIndexList = new List<PlayerDirectoryIndex>();

    private readonly PlayerDirectoryCellInfo _modHeading;
    private readonly PlayerDirectoryCellInfo _friendsHeading;

    // -----------------------------------------------------------------
    // Properties
    public int indexCount
    {
        get { return DirectoryIndexList.Count; }
    }

    public int onlinePlayerInfoCount
    {
        get { return OnlinePlayerInfos.Count; }
    }

    public virtual int Count
    {
        // Enumerates values, so reading Count can trigger a rebuild.
        get { return values.Count(); }
    }

    public bool dataWasModified
    {
        get
        {
            EvaluateValuesExpression();
            // True only during the frame in which a rebuild happened; the evaluation just before
            // the comparison may be what performs it.
            return _dataModifiedFrame == _lastValuesEvaluationFrame;
        }
        set
        {
            _dataWasModified = value;
        }
    }

    public bool dataWasReset
    {
        get
        {
            EvaluateValuesExpression();
            return _dataResetFrame == _lastValuesEvaluationFrame;
        }
        set
        {
            _dataWasReset = value;
            // A reset also marks the data modified, because only the modified flag triggers a
            // rebuild.
            if (_dataWasReset)
                _dataWasModified = true;
        }
    }

    public IEnumerable<PlayerDirectoryCellInfo> values
    {
        get
        {
            EvaluateValuesExpression();
            return _values;
        }
    }
    private readonly List<PlayerDirectoryCellInfo> _values = new List<PlayerDirectoryCellInfo>();

    private int _lastValuesEvaluationFrame = int.MinValue;
    private int _dataModifiedFrame;
    private bool _dataWasModified;
    private int _dataResetFrame;
    private bool _dataWasReset;

    public PlayerDirectoryCellInfo first
    {
        get { return values.FirstOrDefault(); }
    }
    public PlayerDirectoryCellInfo last
    {
        get { return values.LastOrDefault(); }
    }

    protected Transform mHeadingPrefab { get; set; }

    protected PlayerDirectoryIndex(Transform headingPrefab)
    {
        // Every constructed index joins the shared list and receives add, remove and clear
        // notifications until disposed.
        DirectoryIndexList.Add(this);
        mHeadingPrefab = headingPrefab;
        _modHeading = new PlayerDirectoryCellInfo(mHeadingPrefab, "- MODERATORS -");
        _friendsHeading = new PlayerDirectoryCellInfo(mHeadingPrefab, "- FRIENDS -");
    }

    protected abstract IEnumerable<PlayerDirectoryCellInfo> FilteredValues();

    private void AddFilteredValues(ref int cellOrder)
    {
        foreach (var v in FilteredValues())
        {
            // Each filtered row takes this index's click handler, replacing whatever another index
            // set, since cell infos are shared.
            v.cellOrder = cellOrder++;
            v.onCellClickedAction = OnCellClicked;
            _values.Add(v);
        }
    }

    protected virtual void OnAdd(PlayerDirectoryCellInfo cellInfo) { }
    protected virtual void OnRemove(PlayerDirectoryCellInfo cellInfo) { }
    protected virtual void OnClear() { }

    public void Add(PlayerDirectoryCellInfo cellInfo)
    {
        // The first info added for a player ID is kept in the map; a later info for the same ID
        // does not replace it, though it still goes through the friend and moderator checks and
        // OnAdd.
        if (OnlinePlayerInfos.ContainsKey(cellInfo.player.ID) == false)
        {
            OnlinePlayerInfos.Add(cellInfo.player.ID, cellInfo);
        }

        // Friends are matched by name against the local settings and deduplicated by player ID.
        if ((TibProxy.gameState.MySettings != null) &&
            TibProxy.gameState.MySettings.Social.IsFriend(cellInfo.player.Name) &&
            FriendsList.Any(f => f.player.ID == cellInfo.player.ID) == false)
        {
            FriendsList.Add(cellInfo);
        }

        foreach (var mod in GameSettings.ModeratorList)
        {
            // Moderator names compare without regard to case, e.g. "Pilot" matches a list entry
            // "pilot".
            if (string.Compare(cellInfo.player.Name, mod, StringComparison.OrdinalIgnoreCase) == 0 &&
                ModList.Contains(cellInfo) == false)
            {
                ModList.Add(cellInfo);
            }
        }

        foreach (var idx in DirectoryIndexList)
        {
            idx.OnAdd(cellInfo);
            idx.dataWasModified = true;
        }
    }

    public void Remove(PlayerDirectoryCellInfo cellInfo)
    {
        Remove(cellInfo.player);
    }

    public PlayerDirectoryCellInfo Remove(ClientPlayer player)
    {
        // Unknown IDs return null without notifying any index.
        if (OnlinePlayerInfos.ContainsKey(player.ID) == false)
            return null;

        var p_info = OnlinePlayerInfos[player.ID];

        if (FriendsList.Contains(p_info))
            FriendsList.Remove(p_info);

        if (ModList.Contains(p_info))
            ModList.Remove(p_info);

        OnlinePlayerInfos.Remove(player.ID);
        foreach (var idx in DirectoryIndexList)
        {
            idx.OnRemove(p_info);
            idx.dataWasModified = true;
        }
        return p_info;
    }

    public void Clear()
    {
        ModList.Clear();
        FriendsList.Clear();
        // Indexes are notified before the map is cleared, so the old entries are still there when
        // OnClear runs.
        foreach( var idx in DirectoryIndexList )
        {
            idx.OnClear();
            idx.dataWasReset = true;
        }
        OnlinePlayerInfos.Clear();
    }

    protected virtual void OnCellClicked(PlayerDirectoryCellInfo cellInfo)
    {
        if (string.IsNullOrEmpty(cellInfo.address) == false)
        {
            // A cell with an address must be bound, because the chat dialog is looked up among the
            // parents of the cell's transform.
            if (!cellInfo.isBound)
            {
                throw new Exception("Trying to set chat address of unbound cell");
            }
            else
            {
                var dialog = NGUITools.FindInParents<ChatDialog>(cellInfo.cellTransform);
                dialog.BeginMessageInput(cellInfo.address);
            }
        }
    }

    // ---------------------------------------
    // utility
    
    public bool ContainsInfoFor(ClientPlayer player)
    {
        return OnlinePlayerInfos.ContainsKey(player.ID);
    }

    public bool ContainsInfoFor(int playerId)
    {
        return OnlinePlayerInfos.ContainsKey(playerId);
    }

    // --------------------------------------------------
    // Disposal
    public void Dispose()
    {
        DirectoryIndexList.Remove(this);
    }

    // --------------------------------------------------
    // Protected methods
    protected void AddFriendsList(ref int cellDepth)
    {
        _friendsHeading.cellOrder = cellDepth++;
        _values.Add(_friendsHeading);

        foreach (var friend in FriendsList)
        {
            // A friend who is also a moderator is already listed under the moderator heading, so
            // that friend is skipped here.
            if (ModList.Contains(friend))
                continue;

            friend.cellOrder = cellDepth++;
            friend.onCellClickedAction = OnCellClicked;
            _values.Add(friend);
        }
    }

    private void AddModList(ref int cellOrder)
    {
        _modHeading.cellOrder = cellOrder++;
        _values.Add(_modHeading);

        foreach (var mod in ModList)
        {
            mod.cellOrder = cellOrder++;
            mod.onCellClickedAction = OnCellClicked;
            _values.Add(mod);
        }
    }

    private void EvaluateValuesExpression()
    {
        // Work happens at most once per frame; a change made after this frame's evaluation waits
        // for the next frame.
        if (_lastValuesEvaluationFrame != Time.frameCount)
        {
            if (_dataWasModified)
            {
                // use this cell order counter to set the proper order of cell display
                // in the chat dialog.  always add cells using a var of this name,
                // and always pass it as a reference to the adding methods.
                int entryCellOrder = 1000;

                _lastValuesEvaluationFrame = Time.frameCount;

                if (_dataWasModified)
                    _dataModifiedFrame = _lastValuesEvaluationFrame;

                // The reset frame is recorded only when this rebuild follows a reset, which is
                // what dataWasReset reports.
                if (_dataWasReset)
                    _dataResetFrame = _lastValuesEvaluationFrame;

                _values.Clear();

                // the order that lists are added here determines the order
                // which they appear in the ui.

                AddModList(ref entryCellOrder);
                AddFriendsList(ref entryCellOrder);
                
                // Filtered rows restart at 0, so the first filtered row gets order 0, the head
                // row. Example: two moderators and three friends, one of whom is a moderator, give
                // 1000 (heading), 1001, 1002, 1003 (heading), 1004, 1005, then filtered rows 0, 1,
                // 2 and so on, listed after them.
                entryCellOrder = 0;
                AddFilteredValues(ref entryCellOrder);

                _dataWasModified = false;
                _dataWasReset = false;
            }
        }

        // Recorded even without a rebuild, so later calls in this frame skip the check.
        _lastValuesEvaluationFrame = Time.frameCount;
    }
}
