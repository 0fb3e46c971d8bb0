/*
 * Binds a Planet to a PlanetUnitCardCell. After the base update, it sets the cell's planetClass
 * from the planet, which also sets the cell's sprite.
 */
using MisaTix.Library.Client;
using MisaTix.Library.Entities;
using UnityEngine;

public class PlanetUnitCardCellInfo : CombatUnitCardCellInfoBase<Planet, PlanetUnitCardCell>
{
    public PlanetUnitCardCellInfo(Transform prefab, Planet data) : base(prefab, data) { }
    protected override void OnUpdateCellVisuals()
    {
        base.OnUpdateCellVisuals();
        mCellInstance.planetClass = mCellData.Class;
    }
}
