/*
 * Holds twelve relation filters, one per attack outcome, each created along with this object and
 * never replaced inside this class. Reset passes a single on or off value to all twelve, which
 * CombatFilter uses to switch the whole set at once.
 */
namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// Which attack outcomes are shown, per relation of the unit involved.
    /// </summary>
    public class AttackFilter
    {
        public RelationFilter Hit { get; set; } = new RelationFilter();
        public RelationFilter Miss { get; set; } = new RelationFilter();
        public RelationFilter Graze { get; set; } = new RelationFilter();
        public RelationFilter Critical { get; set; } = new RelationFilter();
        public RelationFilter Splash { get; set; } = new RelationFilter();
        public RelationFilter Stun { get; set; } = new RelationFilter();
        public RelationFilter Grapple { get; set; } = new RelationFilter();
        public RelationFilter DeGrapple { get; set; } = new RelationFilter();
        public RelationFilter Deflect { get; set; } = new RelationFilter();
        public RelationFilter Ram { get; set; } = new RelationFilter();
        public RelationFilter Collide { get; set; } = new RelationFilter();
        public RelationFilter Repair { get; set; } = new RelationFilter();

        internal void Reset(bool value)
        {
            // A new outcome property has to be added to this array too, or Reset will skip it.
            foreach (RelationFilter f in new[] { Hit, Miss, Graze, Critical, Splash, Stun, Grapple, DeGrapple, Deflect, Ram, Collide, Repair })
            {
                f.Reset(value);
            }
        }
    }
}
