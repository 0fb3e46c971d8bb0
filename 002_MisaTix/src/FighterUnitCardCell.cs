/*
 * Fighter-specific card cell type that adds nothing to CombatUnitCardCell.
 */
using MisaTix.Library;

public class FighterUnitCardCell : CombatUnitCardCell
{
}
