/*
 * Builds the ordered directory rows for an alliance: a name heading, then the leader corporation's
 * rows, then every other member corporation's rows sorted by name. Setting alliance updates the
 * heading text. GetPlayerInfos rebuilds the per-corporation structures only when the alliance
 * object has changed and otherwise reuses them. It hands each corporation's rows to CorpStructure
 * along with the shared online-player lookup.
 */
using MisaTix.Library;
using MisaTix.Unity;
using System.Collections.Generic;
using MisaTix.Library.Client;
using System.Linq;

public class AllianceStructure
{
    private readonly List<CorpStructure> _corpList = new List<CorpStructure>();
    private ClientAlliance _alliance;
    private CorpStructure _allianceLeader;
    private readonly PlayerDirectoryCellInfo _allianceNameHeading;
    private readonly UnityEngine.Transform _headingPrefab;
    private ClientAlliance _lastAlliance;

    public ClientAlliance alliance
    {
        get { return _alliance; }
        set
        {
            _alliance = value;
            if (_alliance == null) return;
            // Reads the local player, so game state and MyPlayer must already exist whenever a
            // non-null alliance is assigned; leaders get a second display string.
            if (TibProxy.gameState.MyPlayer.Rank == CorpRankType.LEADER)
            {
                _allianceNameHeading.SetDisplayText("- ALLIANCE -", "-ALLIANCE-");
            }
            else
            {
                _allianceNameHeading.SetDisplayText("- ALLIANCE -");
            }
        }
    }

    public AllianceStructure(UnityEngine.Transform headingPrefab)
    {
        _allianceNameHeading = new PlayerDirectoryCellInfo(headingPrefab, "> NO ALLIANCE <");
        _headingPrefab = headingPrefab;
    }

    public IEnumerable<PlayerDirectoryCellInfo> GetPlayerInfos(
        Dictionary<int, PlayerDirectoryCellInfo> onlinePlayersLookup)
    {
        // Runs lazily when the sequence is enumerated; a changed alliance discards the cached
        // corporations, and an unchanged one goes straight to yielding.
        if (_lastAlliance == null || _lastAlliance != alliance)
        {
            _corpList.Clear();
            if (alliance == null)
            {
                _allianceNameHeading.SetDisplayText("> NO ALLIANCE <");
                _lastAlliance = null;
                // With no alliance the sequence is empty, without even the heading, and the cache
                // is cleared so a later alliance triggers a rebuild.
                yield break;
            }
            _allianceLeader = new CorpStructure(_headingPrefab) {corporation = alliance.Leader};
            // The leader comes from alliance.Leader, so it is filtered out here to avoid listing
            // it twice.
            foreach (var member in alliance.Members.Where(m => !m.IsAllianceLeader).OrderBy(m => m.Name))
            {
                var corpStruct = new CorpStructure(_headingPrefab) {corporation = member};
                _corpList.Add(corpStruct);
            }
            _lastAlliance = alliance;
        }
        yield return _allianceNameHeading;

        foreach (var pi in _allianceLeader.GetPlayerInfos(onlinePlayersLookup))
        {
            yield return pi;
        }

        foreach (var corpInfo in _corpList)
            foreach (var pi in corpInfo.GetPlayerInfos(onlinePlayersLookup))
            {
                yield return pi;
            }

        
    }
    
}
