/*
 * Client-side view of a corporation. Like the alliance view, it derives its members and its name
 * colour from the shared GameState.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MisaTix.Library.Client
{
    public class ClientCorporation
    {
        private readonly GameState _state;

        internal ClientCorporation(GameState state)
        {
            _state = state;
            Name = "Unknown?";
        }

        public string Name { get; internal set; }

        /// <summary>
        /// Null until the server has sent the corporation's research.
        /// </summary>
        public Technology Tech { get; internal set; }

        /// <summary>
        /// Not public; outside the library a player's alliance is reached through
        /// ClientPlayer.MyAlliance.
        /// </summary>
        internal ClientAlliance Alliance { get; set; }

        public IEnumerable<ClientPlayer> Members
        {
            // Recomputed on every read from each player's MyCorporation link.
            get { return _state.Players.Values.Where(p => p.MyCorporation == this); }
        }

        public bool IsAllianceLeader
        {
            // False when the corporation belongs to no alliance.
            get { return Alliance != null && Alliance.Leader == this; }
        }

        /// <summary>
        /// With markup, friendly colour for the player's own corporation or alliance.
        /// </summary>
        public void AppendName(StringBuilder sb, bool markup)
        {
            ClientPlayer me = _state.MyPlayer;
            // The alliance test requires Alliance to be non-null; otherwise two unallied
            // corporations would match on null.
            bool mine = me != null && (me.MyCorporation == this || (Alliance != null && me.MyAlliance == Alliance));
            GameState.AppendName(sb, Name, markup, mine ? RelationType.FRIEND : RelationType.Neutral);
        }
    }
}
