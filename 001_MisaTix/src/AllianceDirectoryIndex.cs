/*
 * Player directory index that lists the local player's alliance, passing the base class's
 * online-player lookup to an AllianceStructure built from the same heading prefab.
 */
using MisaTix.Unity;
using System.Collections.Generic;
using System.Linq;

public class AllianceDirectoryIndex : PlayerDirectoryIndex
{
    private readonly AllianceStructure _allianceStructure;

    public AllianceDirectoryIndex(UnityEngine.Transform headingPrefab) : base(headingPrefab)
    {
        _allianceStructure = new AllianceStructure(headingPrefab);
    }

    protected override IEnumerable<PlayerDirectoryCellInfo> FilteredValues()
    {
        // Returns null rather than an empty sequence when there is no game state or local player
        // yet.
        if (TibProxy.gameState == null || TibProxy.gameState.MyPlayer == null) return null;
        _allianceStructure.alliance = TibProxy.gameState.MyPlayer.MyAlliance;
        // ToList forces the lazy iterator to run now, so the alliance rebuild and heading updates
        // happen here.
        return _allianceStructure.GetPlayerInfos(OnlinePlayerInfos).ToList();
    }
}
