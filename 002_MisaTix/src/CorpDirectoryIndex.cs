/*
 * Lists the local player's corporation in the player directory. Without game state or a player it
 * returns an empty list; otherwise it points its CorpStructure at the player's corporation and
 * copies out the grouped online members.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MisaTix.Unity;

public class CorpDirectoryIndex : PlayerDirectoryIndex
{
	private CorpStructure _corpStructure;

	public CorpDirectoryIndex(Transform headingCellPrefab) : base(headingCellPrefab)
	{
		_corpStructure = new CorpStructure(headingCellPrefab);
	}

	protected override IEnumerable<PlayerDirectoryCellInfo> FilteredValues()
	{
		if (TibProxy.gameState == null || TibProxy.gameState.MyPlayer == null)
		{
			return new List<PlayerDirectoryCellInfo>(0);
		}

		_corpStructure.corporation = TibProxy.gameState.MyPlayer.MyCorporation;

		return _corpStructure.GetPlayerInfos(OnlinePlayerInfos).ToList();
	}
}
