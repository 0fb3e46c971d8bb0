/*
 * Turns a corporation's online members into a flat directory list. The list starts with a
 * corporation-name heading, followed by leaders, supers, officers, members and recruits, each
 * group under its own heading and only when someone in it is online. Setting corporation rebuilds
 * the name heading from the corporation's markup. GetPlayerInfos sorts members into reusable
 * per-rank buckets at the start of enumeration and empties them at the end, so it must be
 * enumerated fully before the next call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Unity;
using UnityEngine;

public class CorpStructure
{
    /// <summary>
    /// Heading infos are created once and returned on every call, so the same instances appear in
    /// each list.
    /// </summary>
    PlayerDirectoryCellInfo _corpNameHeading, _leadersHeading, _supersHeading, _officersHeading, _membersHeading, _recruitsHeading;

    private ClientCorporation _corp;
    public ClientCorporation corporation
    {
        get { return _corp; }
        set
        {
            _corp = value;
            // A null corporation keeps the old name heading until GetPlayerInfos resets it.
            if (_corp == null)
                return;

            var namesb = new StringBuilder(256);
            _corp.AppendName(namesb, true);
            Markup.GetNGUI(namesb);
            // The closing NGUI tags end any colour, bold, italic, underline or strike that the
            // markup left open.
            namesb.Append("[-][-][-][/b][/i][/u][/s]");
            _corpNameHeading.SetDisplayText(namesb.ToString());
        }
    }

    readonly Dictionary<CorpRankType, List<PlayerDirectoryCellInfo>> _rankLookup = new Dictionary<CorpRankType, List<PlayerDirectoryCellInfo>>();

    public CorpStructure(Transform headingPrefab)
    {
        _corpNameHeading = new PlayerDirectoryCellInfo(headingPrefab, "> NO CORP <");
        _leadersHeading = new PlayerDirectoryCellInfo(headingPrefab, "- LEADERS -", "-LEADERS-");
        _supersHeading = new PlayerDirectoryCellInfo(headingPrefab, "- SUPERS -", "-SUPERS-");
        _officersHeading = new PlayerDirectoryCellInfo(headingPrefab, "- OFFICERS -", "-OFFICERS-");
        _membersHeading = new PlayerDirectoryCellInfo(headingPrefab, "- MEMBERS -", "-MEMBERS-");
        _recruitsHeading = new PlayerDirectoryCellInfo(headingPrefab, "- RECRUITS -", "-RECRUITS-");

        _rankLookup.Add(CorpRankType.Leader, new List<PlayerDirectoryCellInfo>());
        _rankLookup.Add(CorpRankType.Super, new List<PlayerDirectoryCellInfo>());
        _rankLookup.Add(CorpRankType.Officer, new List<PlayerDirectoryCellInfo>());
        _rankLookup.Add(CorpRankType.Member, new List<PlayerDirectoryCellInfo>());
        _rankLookup.Add(CorpRankType.Recruit, new List<PlayerDirectoryCellInfo>());
    }

    public IEnumerable<PlayerDirectoryCellInfo> GetPlayerInfos(Dictionary<int, PlayerDirectoryCellInfo> onlinePlayersLookup)
    {
        // With no game state or corporation the sequence is empty, not even holding the name
        // heading.
        if (TibProxy.gameState == null || _corp == null)
        {
            _corpNameHeading.SetDisplayText("> NO CORP <");
            yield break;
        }

        var memberIds = _corp.Members.Select(m => m.ID);
        // Members missing from the online lookup are skipped. Each rank must be one of the five
        // keys, or the indexer throws KeyNotFoundException.
        foreach (var memberId in memberIds)
        {
            if (!onlinePlayersLookup.ContainsKey(memberId))
                continue;
            var memberGcInfo = onlinePlayersLookup[memberId];
            _rankLookup[memberGcInfo.player.Rank].Add(memberGcInfo);
        }

        // Example: two online officers and one recruit give six entries: the name heading, the
        // officers heading, two officers, the recruits heading and the recruit.
        yield return _corpNameHeading;

        if (_rankLookup[CorpRankType.Leader].Count > 0)
        {
			yield return _leadersHeading;
			foreach (var leader in _rankLookup[CorpRankType.Leader])
			{
				yield return leader;
			}
        }

        if (_rankLookup[CorpRankType.Super].Count > 0)
        {
			yield return _supersHeading;
			foreach (var super in _rankLookup[CorpRankType.Super])
			{
				yield return super;
			}
        }

        if (_rankLookup[CorpRankType.Officer].Count > 0)
        {
			yield return _officersHeading;
			foreach (var officer in _rankLookup[CorpRankType.Officer])
			{
				yield return officer;
			}
        }

        if (_rankLookup[CorpRankType.Member].Count > 0)
        {
			yield return _membersHeading;
			foreach (var member in _rankLookup[CorpRankType.Member])
			{
				yield return member;
			}
        }

        if (_rankLookup[CorpRankType.Recruit].Count > 0)
        {
			yield return _recruitsHeading;
			foreach (var recruit in _rankLookup[CorpRankType.Recruit])
			{
				yield return recruit;
			}
        }

        // Reached only when the caller enumerates to the end. CorpDirectoryIndex uses ToList, so
        // the buckets are empty again before its next call.
        ClearRankLookup();
    }

    void ClearRankLookup()
    {
        _rankLookup[CorpRankType.Leader].Clear();
        _rankLookup[CorpRankType.Super].Clear();
        _rankLookup[CorpRankType.Officer].Clear();
        _rankLookup[CorpRankType.Member].Clear();
        _rankLookup[CorpRankType.Recruit].Clear();
    }
}
