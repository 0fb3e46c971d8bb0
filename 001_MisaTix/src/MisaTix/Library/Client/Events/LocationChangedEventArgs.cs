/*
 * Announces the player's arrival in a sector as an event-log line, shown only while the
 * location-status filter is on.
 */
using System.Text;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Library.Client.Events
{
    /// <summary>
    /// The player's ship has arrived in a sector.
    /// </summary>
    public class LocationChangedEventArgs : GameEventArgs
    {
        public LocationChangedEventArgs(IGameState state, Sector location)
            : base(state, GameEventType.LocationChanged)
        {
            Location = location;
        }

        public Sector Location { get; private set; }

        public override void AppendText(StringBuilder sb)
        {
            // Stored coordinates start at 0 and the shown ones add 1: a rift sector at X 4, Y 9
            // reads "Arrived in rift sector 5,10".
            sb.AppendFormat("Arrived in {0}sector {1},{2}", Location.Rift ? "rift " : "", Location.X + 1, Location.Y + 1);
        }

        public override bool IsVisible(GameEventsFilter filter)
        {
            return filter.Misc.LocationStatus;
        }
    }
}
