using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MisaTix.Unity;

/// <summary>
/// Player directory index that lists the local player's corporation, grouped by rank under headings
/// and drawn from the online player records.
/// </summary>
public class CorpDirectoryIndex : PlayerDirectoryIndex
{
    private CorpStructure _corpStructure;

    public CorpDirectoryIndex(Transform headingCellPrefab) : base(headingCellPrefab)
    {
        _corpStructure = new CorpStructure(headingCellPrefab);
    }

    /// <summary>
    /// Returns an empty list until the game state and local player exist. Otherwise it points the
    /// structure at the current corporation on each call, so the heading follows changes. ToList
    /// runs the iterator to the end, which clears its rank buckets before returning.
    /// </summary>
    protected override IEnumerable<PlayerDirectoryCellInfo> FilteredValues()
    {
        // Return an empty list if we don't have any data yet.
        if(TibProxy.gameState == null || 
            TibProxy.gameState.MyPlayer == null)
        {
            return new List<PlayerDirectoryCellInfo>(0);
        }

        // Update our corp structure.
        _corpStructure.corporation = TibProxy.gameState.MyPlayer.MyCorporation;

        return _corpStructure.GetPlayerInfos(OnlinePlayerInfos).ToList();
    }
}
