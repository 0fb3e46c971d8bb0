/*
 * Builds a flat, ordered list of directory entries for an alliance: a heading, then the leader
 * corporation's entries, then each other member corporation sorted by name. The CorpStructure
 * objects are rebuilt only when the assigned alliance differs from the last one used, and are
 * otherwise reused between enumerations. Assign the alliance property before enumerating
 * GetPlayerInfos, because both the heading text and the rebuild check read it.
 */
using System.Collections.Generic;
using System.Linq;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Unity;
using UnityEngine;

public class AllianceStructure
{
	private ClientAlliance _alliance;

	private CorpStructure _allianceLeader;

	private readonly PlayerDirectoryCellInfo _allianceNameHeading;

	private readonly Transform _headingPrefab;

	private readonly List<CorpStructure> _corpList = new List<CorpStructure>();

	private ClientAlliance _lastAlliance;

	public ClientAlliance alliance
	{
		get
		{
			return _alliance;
		}
		set
		{
			_alliance = value;
			if (_alliance != null)
			{
				// CEOs get a second display-text argument; other ranks get only the first.
				if (TibProxy.gameState.MyPlayer.Rank == CorpRankType.CEO)
				{
					_allianceNameHeading.SetDisplayText("- ALLIANCE -", "-ALLIANCE-");
				}
				else
				{
					_allianceNameHeading.SetDisplayText("- ALLIANCE -");
				}
			}
		}
	}

	public AllianceStructure(Transform headingPrefab)
	{
		_allianceNameHeading = new PlayerDirectoryCellInfo(headingPrefab, "> NO ALLIANCE <");
		_headingPrefab = headingPrefab;
	}

	public IEnumerable<PlayerDirectoryCellInfo> GetPlayerInfos(Dictionary<int, PlayerDirectoryCellInfo> onlinePlayersLookup)
	{
		// Rebuilds when nothing is cached or the alliance has changed.
		if (_lastAlliance == null || _lastAlliance != alliance)
		{
			_corpList.Clear();
			if (alliance == null)
			{
				_allianceNameHeading.SetDisplayText("> NO ALLIANCE <");
				_lastAlliance = null;
				// With no alliance the heading text is reset, but yield break ends the sequence
				// before anything is yielded, so the result is empty, not even the heading.
				yield break;
			}
			// The leader is kept outside _corpList so its entries always come right after the
			// heading.
			_allianceLeader = new CorpStructure(_headingPrefab)
			{
				corporation = alliance.Leader
			};
			// The leader is filtered out here so it is not listed twice; the rest are ordered by
			// name.
			foreach (ClientCorporation item in from m in alliance.Members
				where !m.IsAllianceLeader
				orderby m.Name
				select m)
			{
				CorpStructure corpStructure = new CorpStructure(_headingPrefab)
				{
					corporation = item
				};
				_corpList.Add(corpStructure);
			}
			_lastAlliance = alliance;
		}
		yield return _allianceNameHeading;
		foreach (PlayerDirectoryCellInfo playerInfo in _allianceLeader.GetPlayerInfos(onlinePlayersLookup))
		{
			yield return playerInfo;
		}
		foreach (CorpStructure corp in _corpList)
		{
			foreach (PlayerDirectoryCellInfo playerInfo2 in corp.GetPlayerInfos(onlinePlayersLookup))
			{
				yield return playerInfo2;
			}
		}
	}
}
