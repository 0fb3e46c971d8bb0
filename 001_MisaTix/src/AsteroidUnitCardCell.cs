/*
 * Unit card cell for an asteroid: it picks one of five icon sprites by the asteroid's resource
 * family and shows a harvest timer label only when timer text has been supplied. The owning cell
 * info sets asteroidClass and harvestTimerText before UpdateVisuals runs, and ResetVisuals returns
 * the timer to hidden and empty.
 */
using MisaTix.Unity.UI;
using MisaTix.Library.Entities;

public class AsteroidUnitCardCell : UnitCardCellBase
{
    /// <summary>
    /// Sprite names can be edited in the inspector; each one covers all four size classes of one
    /// resource family.
    /// </summary>
    public string darkMatterTypeSprite = "entity_asteroid_darkmatter";

    public string iceTypeSprite = "entity_asteroid_ice";

    public string metalTypeSprite = "entity_asteroid_metal";

    public string radioactiveTypeSprite = "entity_asteroid_radioactive";

    public string rockTypeSprite = "entity_asteroid_rock";

    public UISprite entitySprite;

    public UILabel harvestTimer;

    private string _spriteName;

    public AsteroidClass asteroidClass { get; set; }

    public string harvestTimerText
    {
        // Reads and writes straight through to the label, so harvestTimer must be assigned before
        // this is used.
        get { return harvestTimer.text; }
        set { harvestTimer.text = value; }
    }

    public override void ResetVisuals()
    {
        base.ResetVisuals();
        // Hidden and blanked so a reused cell does not show a previous asteroid's timer.
        harvestTimer.enabled = false;
        harvestTimer.text = string.Empty;
    }

    public override void UpdateVisuals()
    {
        base.UpdateVisuals();
        SetAsteroidIcon();
        // Empty text, such as from a finished cooldown, keeps the label hidden.
        harvestTimer.enabled = !string.IsNullOrEmpty(harvestTimerText);
    }

    private void SetAsteroidIcon()
    {
        // Only the resource matters here, not the size: LARGE_ICE and SMALL_ICE both get the ice
        // sprite. A class not listed leaves the previous sprite in place.
        switch (asteroidClass)
        {
            case AsteroidClass.SMALL_DARKMATTER:
            case AsteroidClass.MEDIUM_DARKMATTER:
            case AsteroidClass.LARGE_DARKMATTER:
            case AsteroidClass.VERYLARGE_DARKMATTER:
                entitySprite.spriteName = darkMatterTypeSprite;
                break;
            case AsteroidClass.SMALL_ICE:
            case AsteroidClass.MEDIUM_ICE:
            case AsteroidClass.LARGE_ICE:
            case AsteroidClass.VERYLARGE_ICE:
                entitySprite.spriteName = iceTypeSprite;
                break;
            case AsteroidClass.SMALL_METAL:
            case AsteroidClass.MEDIUM_METAL:
            case AsteroidClass.LARGE_METAL:
            case AsteroidClass.VERYLARGE_METAL:
                entitySprite.spriteName = metalTypeSprite;
                break;
            case AsteroidClass.SMALL_RADIOACTIVE:
            case AsteroidClass.MEDIUM_RADIOACTIVE:
            case AsteroidClass.LARGE_RADIOACTIVE:
            case AsteroidClass.VERYLARGE_RADIOACTIVE:
                entitySprite.spriteName = radioactiveTypeSprite;
                break;
            case AsteroidClass.SMALL_ROCK:
            case AsteroidClass.MEDIUM_ROCK:
            case AsteroidClass.LARGE_ROCK:
            case AsteroidClass.VERYLARGE_ROCK:
                entitySprite.spriteName = rockTypeSprite;
                break;
        }
    }
}
