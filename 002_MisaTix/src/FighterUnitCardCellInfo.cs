/*
 * Cell info typed to Fighter data and FighterUnitCardCell; the constructor only forwards prefab
 * and data.
 */
using MisaTix.Library.Entities;
using MisaTix.Unity;
using UnityEngine;

public class FighterUnitCardCellInfo : CombatUnitCardCellInfoBase<Fighter, FighterUnitCardCell>
{
	public FighterUnitCardCellInfo (Transform prefab, Fighter data) : base(prefab, data)
	{	
	}
}
