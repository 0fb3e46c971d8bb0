/*
 * Fills three labels from a ship: its level to two decimals, its hull against max hull, and its
 * cargo space.
 */
using UnityEngine;
using MisaTix.Library.Entities;

/// <summary>
/// A ship's level, hull and cargo space.
/// </summary>
public class ShipStats : MonoBehaviour
{
    public UILabel levelLabel;
    public UILabel hullLabel;
    public UILabel cargoSpaceLabel;

    public void UpdateVisuals(Ship ship)
    {
        levelLabel.text = string.Format("LVL {0:F2}", ship.Level);
        // For example, hull 12500 of 20000 shows "12,500 / 20,000 Hull".
        hullLabel.text = string.Format("{0:#,##0} / {1:#,##0} Hull", ship.Hull, ship.MaxHull);
        cargoSpaceLabel.text = string.Format("{0} Resource Capacity", ship.CargoSpace);
    }
}
