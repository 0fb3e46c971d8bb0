/*
 * Reports an entity leaving the player's sector as a log line. Whether the line is shown depends
 * on the departures filter for that entity's relation to the player.
 */
using System.Text;
using MisaTix.Library.Client.Settings;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Client.Events
{
    /// <summary>
    /// An entity has left the player's sector.
    /// </summary>
    public class EntityExitEventArgs : GameEventArgs
    {
        public EntityExitEventArgs(IGameState state, Entity source)
            : base(state, GameEventType.EntityExit)
        {
            Source = source;
        }

        public Entity Source { get; private set; }

        public override void AppendText(StringBuilder sb)
        {
            // With markup, so the name takes the colour for its relation.
            Source.AppendName(sb, true);
            sb.Append(" departs");
        }

        public override bool IsVisible(GameEventsFilter filter)
        {
            // The filter holds one switch per relation, separate from the arrival switches.
            return filter.Misc.Departures.Get(Source.Relation);
        }
    }
}
