/*
 * Cell info typed to Garrison data and GarrisonUnitCardCell; the constructor only forwards prefab
 * and data.
 */
using MisaTix.Library.Entities;
using MisaTix.Unity;
using UnityEngine;

public class GarrisonUnitCardCellInfo : CombatUnitCardCellInfoBase<Garrison, GarrisonUnitCardCell>
{
	public GarrisonUnitCardCellInfo (Transform prefab, Garrison data) : base(prefab, data)
	{		
	}
}
