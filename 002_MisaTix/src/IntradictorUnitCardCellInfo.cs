/*
 * Binds an Intradictor entity and its prefab to IntradictorUnitCardCell through the base info
 * class.
 */
using MisaTix.Library.Entities;
using UnityEngine;

public class IntradictorUnitCardCellInfo : CombatUnitCardCellInfoBase<Intradictor, IntradictorUnitCardCell>
{
    public IntradictorUnitCardCellInfo(Transform prefab, Intradictor data) : base(prefab, data) {}
}
