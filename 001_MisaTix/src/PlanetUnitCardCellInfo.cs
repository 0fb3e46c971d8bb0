using UnityEngine;
using MisaTix.Library.Entities;

/// <summary>
/// An information holder for a cell in a UnitCardGrid
/// </summary>
public class PlanetUnitCardCellInfo : CombatUnitCardCellInfoBase<Planet, PlanetUnitCardCell>
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="prefab">The prefab this cell will instantiate</param>
    /// <param name="data">The data object this cell references</param>
    public PlanetUnitCardCellInfo(Transform prefab, Planet data) : base(prefab, data)
    {

    }

    /// <summary>
    /// Updates the cell visuals
    /// </summary>
    protected override void OnUpdateCellVisuals()
    {
        // Base stats are updated first. Setting planetClass also swaps the cell's planet sprite to
        // match the planet's class.
        base.OnUpdateCellVisuals();
        // Update specific stats
        mCellInstance.planetClass = mCellData.Class;
    }
}
