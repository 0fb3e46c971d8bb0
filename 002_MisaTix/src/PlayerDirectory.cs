/*
 * Drives a player directory panel. Awake builds four index views over the shared directory data
 * and subscribes to online-status changes, and the Show methods switch which index backs the
 * scroll view. OnEnable clears the shared data and refills it with every online player from the
 * game state, skipping any player ID already present. While the component lives, online events add
 * or remove a player's cell info through the current index, which passes the change on to every
 * registered index. OnDestroy unsubscribes and clears each index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Spellbook.Unity;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Unity;

public class PlayerDirectory : MonoBehaviour {
    
    public PlayerDirectoryScrollView view;

    public Transform prefPlayerEntry;
    public Transform prefGroupHeading;
    public Transform prefAlphaHeading;

    // ----------------------------------------------
    // Private variables

    private PlayerDirectoryIndex _directoryIndex;

    private LocalPlayersDirectoryIndex _sectorIndex;
    private CorpDirectoryIndex _corpIndex;
    private OnlinePlayersDirectoryIndex _onlineIndex;
    private AllianceDirectoryIndex _allianceIndex;

    private bool _isInitialized;

    [ContextMenu("Current Index Count")]
    public void CurrentIndexCount()
    {
        // Debug helper reached from the inspector context menu; reading Count makes the index
        // rebuild its value list if it was modified.
        this.LogD(string.Format("index count: {0}", _directoryIndex.Count));
    }

    public void ShowSectorIndex()
    {
        // Switching indexes only changes which filtered view the scroll view reads; the player
        // data behind all four is shared.
        _directoryIndex = _sectorIndex;
        view.data = _directoryIndex;
    }

    public void ShowCorpIndex()
    {
        _directoryIndex = _corpIndex;
        view.data = _directoryIndex;
        view.reposition = true;
    }

    public void ShowAllianceIndex()
    {
        _directoryIndex = _allianceIndex;
        view.data = _allianceIndex;
        view.reposition = true;
    }

    public void ShowOnlinePlayersIndex()
    {
        _directoryIndex = _onlineIndex;
        view.data = _directoryIndex;
        view.reposition = true;
    }

    // ------------------------------------------------
    // Events
    private void Awake()
    {
        // Removing before adding leaves exactly one subscription even if the handler was already
        // attached, so each status change is handled once.
        TibProxy.Instance.onPlayerOnlineStatusChangedEvent -= TibProxy_onPlayerOnlineStatusChangedEvent;
        TibProxy.Instance.onPlayerOnlineStatusChangedEvent += TibProxy_onPlayerOnlineStatusChangedEvent;
        _sectorIndex = new LocalPlayersDirectoryIndex(prefGroupHeading);
        _corpIndex = new CorpDirectoryIndex(prefGroupHeading);
        _onlineIndex = new OnlinePlayersDirectoryIndex(prefGroupHeading, prefAlphaHeading);
        _allianceIndex = new AllianceDirectoryIndex(prefGroupHeading);
        // The online-players index is the default view until a Show method is called.
        _directoryIndex = _onlineIndex;
    }

    private void OnEnable()
    {
        // Without the proxy, game state or an index there is nothing to list, and the directory
        // stays uninitialised.
        if (TibProxy.Instance == null || TibProxy.gameState == null || _directoryIndex == null)
            return;

        // Clear resets the data shared by every index, not just the current one, so re-enabling
        // rebuilds all views from scratch.
        _directoryIndex.Clear();

        foreach (var player in TibProxy.gameState.Players.Values) {
            // Offline players are skipped, and the ID check stops a player appearing twice.
            if (player.Online == false || _directoryIndex.ContainsInfoFor(player))
                continue;
            var player_info = new PlayerDirectoryCellInfo(prefPlayerEntry, player);
            _directoryIndex.Add(player_info);
        }

        _isInitialized = true;
    }

    /// <summary>
    /// Same fill as OnEnable but spread over frames, waiting for end of frame whenever the counter
    /// is a multiple of 60.
    /// </summary>
    IEnumerable PopulateDirectory_Coroutine()
    {
        int cntr = 0;
        foreach (var p in TibProxy.gameState.Players.Values) {
            if (cntr % 60 == 0)
                yield return new WaitForEndOfFrame();

            var player = p;
            if (player.Online == false || _directoryIndex.ContainsInfoFor(player))
                continue;
            var player_info = new PlayerDirectoryCellInfo(prefPlayerEntry, player);
            _directoryIndex.Add(player_info);

            cntr++;
        }
    }

    private void OnDisable()
    {
    }

    private void OnDestroy()
    {
        TibProxy.Instance.onPlayerOnlineStatusChangedEvent -= TibProxy_onPlayerOnlineStatusChangedEvent;
        _sectorIndex.Clear();
        _corpIndex.Clear();
        _onlineIndex.Clear();
        _allianceIndex.Clear();
    }

    private void TibProxy_onPlayerOnlineStatusChangedEvent(object sender, PlayerOnlineStatusChangedEventArgs e)
    {
        // A player coming online gets a new cell info only if none exists for its ID; going
        // offline removes it by ID, which does nothing when the player was never listed.
        if (e.IsOnline && _directoryIndex.ContainsInfoFor(e.Source) == false) {
            var player_info = new PlayerDirectoryCellInfo(prefPlayerEntry, e.Source);
            _directoryIndex.Add(player_info);
        } else if (e.IsOnline == false) {
            _directoryIndex.Remove( e.Source );
        }
    }
}
