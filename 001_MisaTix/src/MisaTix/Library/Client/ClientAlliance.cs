/*
 * Client-side view of an alliance that reads the shared GameState to find its member corporations
 * and to choose how its name is coloured.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MisaTix.Library.Client
{
    public class ClientAlliance
    {
        private readonly GameState _state;

        internal ClientAlliance(GameState state)
        {
            _state = state;
            Name = "Unknown?";
        }

        public string Name { get; internal set; }

        public ClientCorporation Leader { get; internal set; }

        /// <summary>
        /// The alliance's home sector, or null.
        /// </summary>
        public Sector Location { get; internal set; }

        public IEnumerable<ClientCorporation> Members
        {
            // Recomputed on each read by scanning every known corporation, so membership follows
            // whatever Alliance each corporation currently holds.
            get { return _state.Corporations.Values.Where(c => c.Alliance == this); }
        }

        public void AppendName(StringBuilder sb, bool markup)
        {
            ClientPlayer me = _state.MyPlayer;
            bool mine = me != null && me.MyAlliance == this;
            // Friendly colouring only when the player's own corporation belongs to this alliance.
            GameState.AppendName(sb, Name, markup, mine ? RelationType.FRIEND : RelationType.Neutral);
        }
    }
}
