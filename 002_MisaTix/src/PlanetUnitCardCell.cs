/*
 * A combat unit card cell that also shows a planet sprite, which is chosen from the planet class
 * and cleared on reset.
 */
using UnityEngine;
using MisaTix.Library.Entities;
using MisaTix.Library.Client;

public class PlanetUnitCardCell : CombatUnitCardCell
{
    public string planetSpritePrefix = "entity_planet_";

    public UISprite planetSprite;
    private PlanetClass _planetClass;

    public PlanetClass planetClass
    {
        get
        {
            return _planetClass;
        }
        set
        {
            _planetClass = value;
            // For example, a class value of 3 gives the sprite name "entity_planet_3".
            this.planetSprite.spriteName = string.Format("{0}{1}", planetSpritePrefix, (int)_planetClass);
        }
    }

    public override void ResetVisuals()
    {
        base.ResetVisuals();
        this.planetSprite.spriteName = string.Empty;
    }
}
