using UnityEngine;
using MisaTix.Library.Entities;

/// <summary>
/// A cell for a Planet Unit Card
/// </summary>
public class PlanetUnitCardCell : CombatUnitCardCell
{
    /// <summary>
    /// The prefix to use when loading planet class sprites
    /// </summary>
    public string planetSpritePrefix = "entity_planet_";

    /// <summary>
    /// The UISprite component that will contain the planet sprite
    /// </summary>
    public UISprite planetSprite;

    /// <summary>
    /// Internal value of planet class
    /// </summary>
    private PlanetClass _planetClass;

    /// <summary>
    /// The PlanetClass for the current instance
    /// </summary>
    public PlanetClass planetClass
    {
        get { return _planetClass; }
        set
        {
            _planetClass = value;
            // The sprite name is the prefix plus the class's integer value, for example
            // "entity_planet_3" for the class with value 3.
            planetSprite.spriteName = string.Format("{0}{1}", planetSpritePrefix, (int)_planetClass);
        }
    }

    /// <summary>
    /// Resets the PlanetUnitCardCell visuals
    /// </summary>
    public override void ResetVisuals()
    {
        base.ResetVisuals();
        // The base reset runs first, then the planet sprite is cleared so a reused cell shows no
        // old planet.
        planetSprite.spriteName = string.Empty;
    }
}
