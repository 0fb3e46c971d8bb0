/*
 * Client-side record of one player, keyed by the server's ID. Setting Location moves the player
 * from one sector's player list to another and then notifies GameState. Relation compares this
 * player with GameState.MyPlayer, and AppendName uses the result to colour the name. Sharing a
 * corporation, or an alliance through it, makes two players friends.
 */
using System.Text;

namespace MisaTix.Library.Client
{
    public class ClientPlayer
    {
        private readonly GameState _state;
        /// <summary>
        /// Backing field for Location. Only the setter changes it, which keeps the sectors' lists
        /// in step.
        /// </summary>
        private Sector _location;

        internal ClientPlayer(GameState state, int id)
        {
            _state = state;
            ID = id;
            // Placeholder until SetName supplies the real name.
            Name = "Unknown?";
        }

        public int ID { get; private set; }

        /// <summary>
        /// "Unknown?" until the server has sent the player.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Changes whenever the name changes, so views know to redraw it.
        /// </summary>
        public int LastChangeFlagID { get; private set; }

        public bool Hardcore { get; internal set; }
        public sbyte ShipSkin { get; internal set; }
        public short Kills { get; internal set; }
        public short Deaths { get; internal set; }
        public short GarrisonKills { get; internal set; }
        public short GarrisonDefends { get; internal set; }
        public short PvpRating { get; internal set; }
        public int Bounty { get; internal set; }
        public bool Online { get; internal set; }
        public ClientCorporation MyCorporation { get; internal set; }
        public CorpRankType Rank { get; internal set; }

        public ClientAlliance MyAlliance
        {
            // Derived, not stored, so it changes as soon as the corporation's Alliance changes.
            get { return MyCorporation == null ? null : MyCorporation.Alliance; }
        }

        /// <summary>
        /// Null while hidden. Moving keeps each sector's player list current.
        /// </summary>
        public Sector Location
        {
            get { return _location; }
            internal set
            {
                // Setting the same sector again leaves the lists alone and sends no notification.
                if (value == _location)
                {
                    return;
                }
                if (_location != null)
                {
                    // The player leaves the old list before joining the new one, so they are never
                    // listed in two sectors.
                    _location.RemovePlayer(this);
                }
                _location = value;
                if (value != null)
                {
                    value.AddPlayer(this);
                }
                // Called after the lists are updated, and also when the player becomes hidden
                // (null).
                _state.OnLocationChanged(this);
            }
        }

        /// <summary>
        /// SELF for the player, FRIEND for a corporation or alliance mate, else Neutral.
        /// </summary>
        public RelationType Relation
        {
            get
            {
                ClientPlayer me = _state.MyPlayer;
                if (me == this)
                {
                    return RelationType.SELF;
                }
                // Each side must actually have a corporation or alliance, since two nulls would
                // otherwise match. For example, different corporations in the same alliance give
                // FRIEND.
                if (me != null && ((MyCorporation != null && MyCorporation == me.MyCorporation) || (MyAlliance != null && MyAlliance == me.MyAlliance)))
                {
                    return RelationType.FRIEND;
                }
                return RelationType.Neutral;
            }
        }

        public void SetName(string name)
        {
            Name = name;
            // Incremented even when the new name equals the old one.
            LastChangeFlagID++;
        }

        public void AppendName(StringBuilder sb, bool markup)
        {
            GameState.AppendName(sb, Name, markup, Relation);
        }
    }
}
