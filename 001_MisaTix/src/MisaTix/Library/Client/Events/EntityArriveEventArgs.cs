/*
 * Reports an entity entering the player's sector as a log line. Whether the line is shown depends
 * on the arrivals filter for that entity's relation to the player.
 */
using System.Text;
using MisaTix.Library.Client.Settings;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Client.Events
{
    /// <summary>
    /// An entity has entered the player's sector.
    /// </summary>
    public class EntityArriveEventArgs : GameEventArgs
    {
        public EntityArriveEventArgs(IGameState state, Entity source)
            : base(state, GameEventType.EntityArrive)
        {
            Source = source;
        }

        public Entity Source { get; private set; }

        public override void AppendText(StringBuilder sb)
        {
            // With markup, so the name takes the colour for its relation.
            Source.AppendName(sb, true);
            sb.Append(" arrives");
        }

        public override bool IsVisible(GameEventsFilter filter)
        {
            // The filter holds one switch per relation, so friends' arrivals can be shown while
            // neutral ones are hidden.
            return filter.Misc.Arrivals.Get(Source.Relation);
        }
    }
}
