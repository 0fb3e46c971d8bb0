using MisaTix.Library.Entities;
using UnityEngine;

/// <summary>
/// Cell info pairing a DefensePlatform with DefensePlatformUnitCardCell; logic lives in the base.
/// </summary>
public class DefensePlatformUnitCardCellInfo : CombatUnitCardCellInfoBase<DefensePlatform, DefensePlatformUnitCardCell>
{
    public DefensePlatformUnitCardCellInfo(Transform prefab, DefensePlatform data) : base(prefab, data)
    {
    }
}
