/// <summary>
/// Card cell for an Npc; all behaviour comes from CombatUnitCardCell.
/// </summary>
public class NpcUnitCardCell : CombatUnitCardCell
{
}
