/*
 * Fills an AsteroidUnitCardCell from asteroid data: its class, plus the shared harvest cooldown's
 * remaining time.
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
        // Empty string when there is no game state or the cooldown is done, which the cell treats
        // as a signal to hide the timer.
        mCellInstance.harvestTimerText = TibProxy.gameState == null || TibProxy.gameState.HarvestCooldown.IsFinished
            ? "" : TibProxy.gameState.HarvestCooldown.RemainingSecondsString;
    }
}
