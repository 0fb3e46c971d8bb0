/// <summary>
/// Card cell for Mines; all behaviour comes from CombatUnitCardCell.
/// </summary>
public class MinesUnitCardCell : CombatUnitCardCell
{
}
