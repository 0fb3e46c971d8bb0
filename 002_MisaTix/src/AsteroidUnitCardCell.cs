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

	public string darkMatterTypeSprite = "entity_asteroid_darkmatter";

	public string iceTypeSprite = "entity_asteroid_ice";

	public string metalTypeSprite = "entity_asteroid_metal";

	public string radioactiveTypeSprite = "entity_asteroid_radioactive";

	public string rockTypeSprite = "entity_asteroid_rock";

	private string _spriteName;

	public override void ResetVisuals()
	{
		base.ResetVisuals();
		// The timer label stays hidden until UpdateVisuals finds non-empty text.
		harvestTimer.enabled = false;
		harvestTimer.text = string.Empty;
	}

	public override void UpdateVisuals()
	{
		base.UpdateVisuals();
		SetAsteroidIcon();
		harvestTimer.enabled = !string.IsNullOrEmpty(harvestTimerText);
	}

	private void SetAsteroidIcon()
	{
		// Classes not listed here leave the previous sprite in place.
		switch (asteroidClass)
		{
		case AsteroidClass.DM1:
		case AsteroidClass.DM2:
		case AsteroidClass.DM3:
		case AsteroidClass.DM4:
			entitySprite.spriteName = darkMatterTypeSprite;
			break;
		case AsteroidClass.ICE1:
		case AsteroidClass.ICE2:
		case AsteroidClass.ICE3:
		case AsteroidClass.ICE4:
			entitySprite.spriteName = iceTypeSprite;
			break;
		case AsteroidClass.METAL1:
		case AsteroidClass.METAL2:
		case AsteroidClass.METAL3:
		case AsteroidClass.METAL4:
			entitySprite.spriteName = metalTypeSprite;
			break;
		case AsteroidClass.RAD1:
		case AsteroidClass.RAD2:
		case AsteroidClass.RAD3:
		case AsteroidClass.RAD4:
			entitySprite.spriteName = radioactiveTypeSprite;
			break;
		case AsteroidClass.ROCK1:
		case AsteroidClass.ROCK2:
		case AsteroidClass.ROCK3:
		case AsteroidClass.ROCK4:
			entitySprite.spriteName = rockTypeSprite;
			break;
		}
	}
}
