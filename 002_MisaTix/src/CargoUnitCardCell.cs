/*
 * Switches a unit card's cargo sprite between item, money and resource artwork by setting its
 * sprite name, and clears it on reset.
 */
using UnityEngine;
using MisaTix.Library;

public class CargoUnitCardCell : UnitCardCellBase
{
    public UISprite cargoSprite;
    public string bdSpriteName = "entity_cargo_blackdollars";
    public string creditSpriteName = "entity_cargo_credits";
    public string resourceSpritePrefix = "entity_cargo_";
    public string cargoItemSprite = "entity_cargo";

    public void SetCargoResource(ResourceType resourceType)
    {
        // The name is the prefix plus the enum's integer value, so a resource whose value is 3
        // gives "entity_cargo_3".
        var spriteName = string.Format("{0}{1}", resourceSpritePrefix, (int)resourceType);
        cargoSprite.spriteName = spriteName;
    }

    public void SetCargoItem()
    {
        cargoSprite.spriteName = cargoItemSprite;
    }

    public void SetCargoMoney(bool isBlackDollars)
    {
        cargoSprite.spriteName = isBlackDollars ? bdSpriteName : creditSpriteName;
    }

    public override void ResetVisuals()
    {
        base.ResetVisuals();
        cargoSprite.spriteName = string.Empty;
    }
}
