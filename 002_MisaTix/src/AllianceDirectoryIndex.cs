/*
 * Supplies the player directory with entries for the local player's alliance. It reuses one
 * AllianceStructure across calls and feeds it the base class's online-player lookup.
 */
using System.Collections.Generic;
using System.Linq;
using MisaTix.Unity;
using UnityEngine;

public class AllianceDirectoryIndex : PlayerDirectoryIndex
{
	private readonly AllianceStructure _allianceStructure;

	public AllianceDirectoryIndex(Transform headingPrefab)
		: base(headingPrefab)
	{
		_allianceStructure = new AllianceStructure(headingPrefab);
	}

	protected override IEnumerable<PlayerDirectoryCellInfo> FilteredValues()
	{
		if (TibProxy.gameState == null || TibProxy.gameState.MyPlayer == null)
		{
			// Returns null, not an empty list, while there is no game state or local player.
			return null;
		}
		_allianceStructure.alliance = TibProxy.gameState.MyPlayer.MyAlliance;
		// ToList runs the lazy iterator now, so the caller gets a snapshot.
		return _allianceStructure.GetPlayerInfos(PlayerDirectoryIndex.OnlinePlayerInfos).ToList();
	}
}
