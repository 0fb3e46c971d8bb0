/*
 * Keeps one on/off flag per relation of a unit to the own player and answers whether a given
 * relation passes; a new filter starts with every relation on.
 */
namespace MisaTix.Library.Client.Settings
{
    public class RelationFilter
    {
        public RelationFilter()
        {
            Reset(true);
        }

        public bool Self { get; set; }
        public bool Friend { get; set; }
        public bool Neutral { get; set; }
        public bool Enemy { get; set; }

        internal void Reset(bool value)
        {
            Self = Friend = Neutral = Enemy = value;
        }

        internal bool Get(RelationType relation)
        {
            switch (relation)
            {
                case RelationType.SELF: return Self;
                case RelationType.FRIEND: return Friend;
                case RelationType.Neutral: return Neutral;
                // Any value other than SELF, FRIEND and Neutral, including one outside the enum,
                // reads the Enemy flag.
                default: return Enemy;
            }
        }
    }
}
