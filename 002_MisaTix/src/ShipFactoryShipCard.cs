using UnityEngine;
using MisaTix.Library.Entities;

/// <summary>
/// One ship class in the planet's ship factory list: its name, its icon and the toggle that
/// selects it.
/// </summary>
public class ShipFactoryShipCard : MonoBehaviour
{
    public string shipSpritePrefix = "entity_ship_";
    public UIToggle toggle;
    public UILabel nameLabel;
    public UISprite shipIcon;

    private ShipClass _shipClass = ShipClass.None;

    /// <summary>
    /// Setting the class names and relabels the card. Class value 3 shows the sprite "entity_ship_3".
    /// </summary>
    public ShipClass shipClass
    {
        get
        {
            return _shipClass;
        }
        set
        {
            _shipClass = value;
            name = _shipClass.Name();
            nameLabel.text = _shipClass.Name();
            shipIcon.spriteName = string.Format("{0}{1}", shipSpritePrefix, (int)_shipClass);
        }
    }
}
