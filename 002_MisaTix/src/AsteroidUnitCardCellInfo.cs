/*
 * Binds Asteroid data to an AsteroidUnitCardCell, copying the asteroid's class and the shared
 * harvest cooldown text onto the cell whenever its visuals refresh.
 */
using MisaTix.Library.Entities;
using MisaTix.Unity;
using UnityEngine;

public class AsteroidUnitCardCellInfo : UnitCardCellInfoBase<Asteroid, AsteroidUnitCardCell>
{
	public AsteroidUnitCardCellInfo(Transform prefab, Asteroid data)
		: base(prefab, data)
	{
	}

	protected override void OnUpdateCellVisuals()
	{
		base.OnUpdateCellVisuals();
		mCellInstance.asteroidClass = mCellData.Class;
		// Empty text when there is no game state or the cooldown has finished; the cell then hides
		// its timer label.
		mCellInstance.harvestTimerText = ((TibProxy.gameState == null || TibProxy.gameState.HarvestCooldown.IsFinished) ? string.Empty : TibProxy.gameState.HarvestCooldown.RemainingSecondsString);
	}
}
