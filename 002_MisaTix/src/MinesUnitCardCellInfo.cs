using MisaTix.Library.Entities;
using UnityEngine;

/// <summary>
/// Cell info pairing Mines with MinesUnitCardCell; logic lives in the base.
/// </summary>
public class MinesUnitCardCellInfo : CombatUnitCardCellInfoBase<Mines, MinesUnitCardCell>
{
    public MinesUnitCardCellInfo(Transform prefab, Mines data) : base(prefab, data)
    {
    }
}
