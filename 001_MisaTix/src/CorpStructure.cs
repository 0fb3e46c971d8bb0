/*
 * Builds the corporation section of the player directory. A corp-name heading comes first,
 * followed by a rank heading and its online members for each rank, from leader down to recruit,
 * that has anyone online. The heading records are created once and reused. GetPlayerInfos is a
 * lazy iterator that fills shared per-rank lists at its first step and clears them only after its
 * last item. Callers must therefore enumerate it fully and not run two enumerations at once, or
 * entries carry over and repeat.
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
    private readonly PlayerDirectoryCellInfo _corpNameHeading;
    private readonly PlayerDirectoryCellInfo _leadersHeading;
    private readonly PlayerDirectoryCellInfo _supersHeading;
    private readonly PlayerDirectoryCellInfo _officersHeading;
    private readonly PlayerDirectoryCellInfo _membersHeading;
    private readonly PlayerDirectoryCellInfo _recruitsHeading;
    /// <summary>
    /// Scratch buckets, one per rank, which are empty between complete enumerations.
    /// </summary>
    private readonly Dictionary<CorpRankType, List<PlayerDirectoryCellInfo>> _rankLookup =
        new Dictionary<CorpRankType, List<PlayerDirectoryCellInfo>>();

    private ClientCorporation _corp;

    public ClientCorporation corporation
    {
        get { return _corp; }
        set 
        { 
            // Setting null keeps the previous heading text. The no-corp text is restored only by
            // GetPlayerInfos.
            _corp = value;
            if(_corp != null)
            {
                // The short form of the name is converted to NGUI markup, then closers for colour
                // and style tags are appended.
                var sb = new StringBuilder(256);
                _corp.AppendName(sb, shortForm: true);
                Markup.GetNGUI(sb);
                sb.Append("[-][-][-][/b][/i][/u][/s]");
                _corpNameHeading.SetDisplayText(sb.ToString());
            }
        }
    }
    public CorpStructure(Transform headingPrefab)
    {
        _corpNameHeading = new PlayerDirectoryCellInfo(headingPrefab, "> NO CORP <");
        _leadersHeading = new PlayerDirectoryCellInfo(headingPrefab, "- LEADERS -", "-LEADERS-");
        _supersHeading = new PlayerDirectoryCellInfo(headingPrefab, "- SUPERS -", "-SUPERS-");
        _officersHeading = new PlayerDirectoryCellInfo(headingPrefab, "- OFFICERS -", "-OFFICERS-");
        _membersHeading = new PlayerDirectoryCellInfo(headingPrefab, "- MEMBERS -", "-MEMBERS-");
        _recruitsHeading = new PlayerDirectoryCellInfo(headingPrefab, "- RECRUITS -", "-RECRUITS-");

        // All five ranks must be keys here. A member whose Rank is not one of them makes the
        // lookup below throw KeyNotFoundException.
        _rankLookup.Add(CorpRankType.LEADER, new List<PlayerDirectoryCellInfo>());
        _rankLookup.Add(CorpRankType.SUPEROFFICER, new List<PlayerDirectoryCellInfo>());
        _rankLookup.Add(CorpRankType.OFFICER, new List<PlayerDirectoryCellInfo>());
        _rankLookup.Add(CorpRankType.MEMBER, new List<PlayerDirectoryCellInfo>());
        _rankLookup.Add(CorpRankType.RECRUIT, new List<PlayerDirectoryCellInfo>());
    }

    public IEnumerable<PlayerDirectoryCellInfo> GetPlayerInfos(Dictionary<int,PlayerDirectoryCellInfo> onlinePlayersLookup)
    {
        if (TibProxy.gameState != null && _corp != null)
        {
            // Only members found in onlinePlayersLookup are listed. Within each rank, they keep
            // the order of _corp.Members.
            foreach (var playerID in _corp.Members.Select(m => m.ID))
            {
                if (onlinePlayersLookup.ContainsKey(playerID))
                {
                    var pdci = onlinePlayersLookup[playerID];
                    _rankLookup[pdci.player.Rank].Add(pdci);
                }
            }

            // The name heading always comes first, even when no member is online.
            yield return _corpNameHeading;

            if (_rankLookup[CorpRankType.LEADER].Count > 0)
            {
                yield return _leadersHeading;
                foreach (var item in _rankLookup[CorpRankType.LEADER]) { yield return item; }
            }

            if (_rankLookup[CorpRankType.SUPEROFFICER].Count > 0)
            {
                yield return _supersHeading;
                foreach (var item in _rankLookup[CorpRankType.SUPEROFFICER]) { yield return item; }
            }

            if (_rankLookup[CorpRankType.OFFICER].Count > 0)
            {
                yield return _officersHeading;
                foreach (var item in _rankLookup[CorpRankType.OFFICER]) { yield return item; }
            }

            if (_rankLookup[CorpRankType.MEMBER].Count > 0)
            {
                yield return _membersHeading;
                foreach (var item in _rankLookup[CorpRankType.MEMBER]) { yield return item; }
            }

            if (_rankLookup[CorpRankType.RECRUIT].Count > 0)
            {
                yield return _recruitsHeading;
                foreach (var item in _rankLookup[CorpRankType.RECRUIT]) { yield return item; }
            }

            ClearRankLookup();
        }
        else
        {
            // Without game state or a corporation, the heading is reset and nothing is yielded, so
            // the result is empty.
            _corpNameHeading.SetDisplayText("> NO CORP <");
        }
    }

    private void ClearRankLookup()
    {
        _rankLookup[CorpRankType.LEADER].Clear();
        _rankLookup[CorpRankType.SUPEROFFICER].Clear();
        _rankLookup[CorpRankType.OFFICER].Clear();
        _rankLookup[CorpRankType.MEMBER].Clear();
        _rankLookup[CorpRankType.RECRUIT].Clear();
    }
}
