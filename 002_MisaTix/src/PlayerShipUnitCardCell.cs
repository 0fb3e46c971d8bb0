/*
 * Card cell for a player's ship in combat, extending the combat unit card with a level, a ship
 * class sprite and name, a PvP title colour and a special item marker. Each property setter pushes
 * its value straight into the bound UI widgets. ResetVisuals runs the setters back to their
 * defaults, so colour and marker visibility are restored along with the text.
 */
using UnityEngine;

using MisaTix.Library;
using MisaTix.Library.Entities;

public class PlayerShipUnitCardCell : CombatUnitCardCell
{
    public string shipSpritePrefix = "entity_ship_";

    public UISprite shipSprite;
    public UISprite techSprite;
    public UISprite specialItemSprite;

    public UILabel levelLabel;
    public UILabel shipTypeLabel;

    public Color pvpTitleColor;
    public Color defaultTitleColor;

    private float _level;
    private ShipClass _shipClass;
    private bool _isPvP;
    private bool _isSpecialVisible;

    public float level
    {
        get { return _level; }
        set
        {
            _level = value;
            // Shown with two decimals, e.g. 3.456 appears as Lv 3.46.
            levelLabel.text = string.Format( "Lv {0:0.00}", _level );
        }
    }

    public ShipClass shipClass
    {
        get { return _shipClass; }
        set
        {
            _shipClass = value;
            // The sprite name is the prefix plus the class's integer value, e.g. value 4 gives
            // entity_ship_4 with the default prefix.
            shipSprite.spriteName = string.Format( "{0}{1}", shipSpritePrefix, (int) _shipClass );
            shipTypeLabel.text = shipClass.Name();
        }
    }

    public bool isPvP
    {
        get { return _isPvP; }
        set
        {
            _isPvP = value;
            titleLabel.color = _isPvP ? pvpTitleColor : defaultTitleColor;
        }
    }

    public bool isSpecialVisible
    {
        get { return _isSpecialVisible; }
        set
        {
            _isSpecialVisible = value;
            specialItemSprite.cachedGameObject.SetActive(_isSpecialVisible);
        }
    }

    public override void ResetVisuals()
    {
        base.ResetVisuals();
        levelLabel.text = string.Empty;
        shipTypeLabel.text = string.Empty;
        isPvP = false;
        isSpecialVisible = false;
    }
}
