/*
 * Asteroid unit card cell that picks the entity sprite from the asteroid class and shows a harvest
 * countdown label only when it has text. The cell info sets the class and the timer text before
 * UpdateVisuals runs; ResetVisuals hides and empties the timer.
 */
using MisaTix.Library.Entities;
using MisaTix.Unity;

public class AsteroidUnitCardCell : UnitCardCellBase
{
	public UISprite entitySprite;

	public UILabel harvestTimer;

	public AsteroidClass asteroidClass { get; set; }

	public string harvestTimerText
	{
		get
		{
			return harvestTimer.text;
		}
		set
		{
			harvestTimer.text = value;
		}
	}

	/// <summary>
	/// Sprite names for the five resource groups, editable in the inspector.
	/// </summary>
	public string darkMatterTypeSprite = "entity_asteroid_darkmatter";

	public string iceTypeSprite = "entity_asteroid_ice";

	public string metalTypeSprite = "entity_asteroid_metal";

	public string radioactiveTypeSprite = "entity_asteroid_radioactive";

	public string rockTypeSprite = "entity_asteroid_rock";

	private string _spriteName;

	public override void ResetVisuals()
	{
		base.ResetVisuals();
		// Both the label and its text are cleared, so a reused cell shows no stale countdown.
		harvestTimer.enabled = false;
		harvestTimer.text = string.Empty;
	}

	public override void UpdateVisuals()
	{
		base.UpdateVisuals();
		SetAsteroidIcon();
		// Runs after SetAsteroidIcon; an empty string keeps the label hidden.
		harvestTimer.enabled = !string.IsNullOrEmpty(harvestTimerText);
	}

	private void SetAsteroidIcon()
	{
		// Each group of four classes maps to one of five sprites. A class not listed here leaves
		// the previous sprite unchanged.
		switch (asteroidClass)
		{
		case AsteroidClass.X:
		case AsteroidClass.Xd:
		case AsteroidClass.Xx:
		case AsteroidClass.Xxd:
			entitySprite.spriteName = darkMatterTypeSprite;
			break;
		case AsteroidClass.H:
		case AsteroidClass.Hd:
		case AsteroidClass.Hh:
		case AsteroidClass.Hhd:
			entitySprite.spriteName = iceTypeSprite;
			break;
		case AsteroidClass.Si:
		case AsteroidClass.Siox:
		case AsteroidClass.Sife:
		case AsteroidClass.Sinife:
			entitySprite.spriteName = metalTypeSprite;
			break;
		case AsteroidClass.U:
		case AsteroidClass.Ud:
		case AsteroidClass.Ux:
		case AsteroidClass.Uxd:
			entitySprite.spriteName = radioactiveTypeSprite;
			break;
		case AsteroidClass.N:
		case AsteroidClass.Ni:
		case AsteroidClass.Fe:
		case AsteroidClass.Nife:
			entitySprite.spriteName = rockTypeSprite;
			break;
		}
	}
}
