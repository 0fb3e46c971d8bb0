using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MisaTix.Library.Client.Events;
using MisaTix.Unity;

/// <summary>
/// The online players in the player's own sector, by name. Rebuilt when the player arrives in
/// another sector, besides the online-status changes every index follows.
/// </summary>
public class LocalPlayersDirectoryIndex : PlayerDirectoryIndex
{
    public LocalPlayersDirectoryIndex(Transform headingPrefab) : base(headingPrefab)
    {
        if (TibProxy.Instance != null)
        {
            TibProxy.Instance.onLocationChangedEvent += TibProxy_onLocationChangedEvent;
        }
    }

    protected override IEnumerable<PlayerDirectoryCellInfo> FilteredValues()
    {
        if (TibProxy.gameState == null || TibProxy.gameState.MyLoc == null)
        {
            return new List<PlayerDirectoryCellInfo>(0);
        }

        return TibProxy.gameState.MyLoc.Players
            .Where(p => OnlinePlayerInfos.ContainsKey(p.ID))
            .Select(p => OnlinePlayerInfos[p.ID])
            .OrderBy(i => i.player.Name, System.StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    private void TibProxy_onLocationChangedEvent(object sender, LocationChangedEventArgs e)
    {
        dataWasModified = true;
    }
}
