using MisaTix.Library.Entities;
using UnityEngine;

/// <summary>
/// Cell info pairing a StarPort with StarPortUnitCardCell; logic lives in the base.
/// </summary>
public class StarPortUnitCardCellInfo : UnitCardCellInfoBase<StarPort, StarPortUnitCardCell>
{
    public StarPortUnitCardCellInfo(Transform prefab, StarPort data) : base(prefab, data)
    {
    }
}
