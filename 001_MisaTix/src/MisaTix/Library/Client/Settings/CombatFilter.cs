/*
 * Groups the attack and unit filters; Reset passes one value down to both.
 */
namespace MisaTix.Library.Client.Settings
{
    public class CombatFilter
    {
        public AttackFilter Attacks { get; set; } = new AttackFilter();
        public UnitFilter Units { get; set; } = new UnitFilter();

        internal void Reset(bool value)
        {
            Attacks.Reset(value);
            Units.Reset(value);
        }
    }
}
