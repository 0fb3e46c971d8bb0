/*
 * Pairs repair drone data with its card cell type through the combat card base.
 */
using MisaTix.Library.Entities;
using UnityEngine;

public class RepairDroneUnitCardCellInfo : CombatUnitCardCellInfoBase<RepairDrone, RepairDroneUnitCardCell>
{
    /// <summary>
    /// The prefab and data go straight to the base constructor; nothing else runs here.
    /// </summary>
    public RepairDroneUnitCardCellInfo(Transform prefab, RepairDrone data) : base(prefab, data)
    {
    }
}
