/// <summary>
/// Card cell for intradictor units, with all behaviour from CombatUnitCardCell.
/// </summary>
public class IntradictorUnitCardCell : CombatUnitCardCell
{
}
