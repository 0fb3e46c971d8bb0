/*
 * Pairs Intradictor data with IntradictorUnitCardCell, passing prefab and data to the base.
 */
using MisaTix.Library.Entities;
using UnityEngine;

public class IntradictorUnitCardCellInfo: CombatUnitCardCellInfoBase<Intradictor, IntradictorUnitCardCell> {
	public IntradictorUnitCardCellInfo(Transform prefab, Intradictor data) : base(prefab, data) { }
}
