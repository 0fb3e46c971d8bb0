/*
 * Binds a Ship to a player ship card, copying its level, class and PvP flag into the cell on each
 * visual update and keeping the special item marker hidden.
 */
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Entities;

public class PlayerShipUnitCardCellInfo : CombatUnitCardCellInfoBase<Ship, PlayerShipUnitCardCell>
{
    public PlayerShipUnitCardCellInfo(Transform prefab, Ship data)
        : base(prefab, data)
    {
    }

    protected override void OnUpdateCellVisuals()
    {
        base.OnUpdateCellVisuals();
        mCellInstance.level = mCellData.Level;
        mCellInstance.shipClass = mCellData.Class;
        mCellInstance.isPvP = mCellData.PvPFlag;
        mCellInstance.isSpecialVisible = false;
    }
}
