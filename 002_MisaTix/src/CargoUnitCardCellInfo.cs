/*
 * Picks the cargo artwork a card cell shows from the entity's type, after the base class has
 * updated the common visuals.
 */
using System;
using UnityEngine;
using MisaTix.Library.Entities;

public class CargoUnitCardCellInfo : UnitCardCellInfoBase<CargoEntity, CargoUnitCardCell>
{
    public CargoUnitCardCellInfo(Transform prefab, CargoEntity data)
        : base(prefab, data)
    { 
    }

    protected override void OnUpdateCellVisuals()
    {
        base.OnUpdateCellVisuals();

        switch (mCellData.Type)
        {
            case EntityType.Cargo_Item:
                mCellInstance.SetCargoItem();
                break;

            case EntityType.Cargo_Money:
                // Any BlackDollars amount above zero picks the black dollars sprite, and zero or
                // less shows credits.
                var isBlackDollars = ((CargoMoney)mCellData).BlackDollars > 0;
                mCellInstance.SetCargoMoney(isBlackDollars);
                break;

            case EntityType.Cargo_Resources:
                var resourceType = ((CargoResource)mCellData).Resource;
                mCellInstance.SetCargoResource(resourceType);
                break;

            default:
                // Any entity type other than these three cargo kinds stops the update with an
                // exception.
                throw new Exception("Invalid cargo");
        }
    }
}
