/// <summary>
/// Card cell for a RepairDrone; all behaviour comes from CombatUnitCardCell.
/// </summary>
public class RepairDroneUnitCardCell : CombatUnitCardCell
{
}
