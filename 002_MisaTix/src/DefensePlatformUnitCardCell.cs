/// <summary>
/// Card cell for a DefensePlatform; all behaviour comes from CombatUnitCardCell.
/// </summary>
public class DefensePlatformUnitCardCell : CombatUnitCardCell
{
}
