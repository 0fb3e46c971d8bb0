using System.Collections.Generic;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// One cell of the 80 x 80 map of normal or rift space. X and Y are the 0-based cell indices.
    /// </summary>
    public class Sector
    {
        private readonly GameState _state;
        private readonly List<ClientPlayer> _players = new List<ClientPlayer>();
        private SectorStatus _status;

        internal Sector(GameState state, bool rift, int x, int y)
        {
            _state = state;
            Rift = rift;
            X = x;
            Y = y;
            Asteroid = AsteroidClass.None;
        }

        public bool Rift { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }

        public Sector NW { get; internal set; }
        public Sector N { get; internal set; }
        public Sector NE { get; internal set; }
        public Sector E { get; internal set; }
        public Sector SE { get; internal set; }
        public Sector S { get; internal set; }
        public Sector SW { get; internal set; }
        public Sector W { get; internal set; }

        public bool StarPort { get; internal set; }
        public int StatusTimeSeconds { get; internal set; }
        public AsteroidClass Asteroid { get; internal set; }
        public bool CapturePoint { get; internal set; }
        public ClientAlliance CapturePointOwner { get; internal set; }

        /// <summary>
        /// Every sector update sets the status, so a sector with a status is a known one.
        /// </summary>
        public SectorStatus Status
        {
            get { return _status; }
            internal set
            {
                _status = value;
                Known = true;
            }
        }

        public SectorClass Class { get; internal set; }
        public bool IsSol { get; internal set; }
        public ClientAlliance Alliance { get; internal set; }
        public ClientCorporation Corporation { get; internal set; }

        public IEnumerable<ClientPlayer> Players
        {
            get { return _players; }
        }

        public int PlayerCount
        {
            get { return _players.Count; }
        }

        /// <summary>
        /// Unknown until the server has described the sector; Present for the player's sector and
        /// the sectors linked to it; Past for the rest.
        /// </summary>
        public SectorVisibility Visibility
        {
            get
            {
                if (!Known)
                {
                    return SectorVisibility.Unknown;
                }
                Sector loc = _state.MyLoc;
                if (loc == this || (loc != null && loc.Links().Contains(this)))
                {
                    return SectorVisibility.Present;
                }
                return SectorVisibility.Past;
            }
        }

        internal bool Known { get; private set; }

        internal List<Sector> Links()
        {
            List<Sector> links = new List<Sector>(8);
            foreach (Sector s in new[] { N, NE, E, SE, S, SW, W, NW })
            {
                if (s != null)
                {
                    links.Add(s);
                }
            }
            return links;
        }

        internal void AddPlayer(ClientPlayer player)
        {
            _players.Add(player);
        }

        internal void RemovePlayer(ClientPlayer player)
        {
            _players.Remove(player);
        }
    }
}
