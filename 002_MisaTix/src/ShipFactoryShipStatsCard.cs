using UnityEngine;
using MisaTix.Library.Entities;

/// <summary>
/// The base stats of the ship class picked in the planet's ship factory.
/// </summary>
public class ShipFactoryShipStatsCard : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel hullLabel;
    public UILabel equipPointsLabel;

    public void UpdateVisuals(ShipClass shipClass)
    {
        nameLabel.text = shipClass.Name();
        hullLabel.text = string.Format("{0:#,##0} Hull", shipClass.BaseHull());
        equipPointsLabel.text = string.Format("{0} EquipPoints", shipClass.BaseEP());
    }

    public void ResetVisuals()
    {
        nameLabel.text = string.Empty;
        hullLabel.text = string.Empty;
        equipPointsLabel.text = string.Empty;
    }
}
