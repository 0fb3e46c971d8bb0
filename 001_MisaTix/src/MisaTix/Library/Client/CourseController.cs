using System.Collections.Generic;
using MisaTix.Library.Network;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// The player's course: the shortest chain of sectors from the current one to the target,
    /// sent to the server, which flies it. Sectors the server has not described yet are taken
    /// to link to all eight neighbours.
    /// </summary>
    public class CourseController
    {
        private readonly GameState _state;
        private readonly List<Sector> _path = new List<Sector>();
        private Sector _target;

        internal CourseController(GameState state)
        {
            _state = state;
        }

        public bool Paused { get; private set; }

        /// <summary>
        /// Sectors still to fly through, the target included.
        /// </summary>
        public int Count
        {
            get { return _path.Count; }
        }

        public bool IsInCourse(Sector sector)
        {
            return _path.Contains(sector);
        }

        /// <summary>
        /// x and y are the map coordinates shown to the player, 1 to 80, in the current space.
        /// </summary>
        public void Set(int x, int y)
        {
            Sector loc = _state.MyLoc;
            if (loc != null)
            {
                Set(_state.Map.Get(loc.Rift, x - 1, y - 1));
            }
        }

        /// <summary>
        /// A null target (no sector that way) leaves the course as it is.
        /// </summary>
        public void Set(Sector target)
        {
            Sector loc = _state.MyLoc;
            if (target == null || loc == null)
            {
                return;
            }
            _target = target;
            Plan(loc);
            if (!Paused)
            {
                Send(_path);
            }
        }

        public void Pause()
        {
            Paused = true;
            Send(new List<Sector>());
        }

        public void Resume()
        {
            if (Paused)
            {
                Paused = false;
                Send(_path);
            }
        }

        /// <summary>
        /// Drops the flown part of the course; off the course, plans again from where the ship is.
        /// </summary>
        internal void OnMoved(Sector loc)
        {
            int i = _path.IndexOf(loc);
            if (i >= 0)
            {
                _path.RemoveRange(0, i + 1);
            }
            else if (_path.Count > 0)
            {
                Plan(loc);
                if (!Paused)
                {
                    Send(_path);
                }
            }
        }

        private void Plan(Sector from)
        {
            _path.Clear();
            Dictionary<Sector, Sector> cameFrom = new Dictionary<Sector, Sector>();
            Queue<Sector> open = new Queue<Sector>();
            cameFrom[from] = null;
            open.Enqueue(from);
            while (open.Count > 0)
            {
                Sector s = open.Dequeue();
                if (s == _target)
                {
                    for (; s != from; s = cameFrom[s])
                    {
                        _path.Insert(0, s);
                    }
                    return;
                }
                foreach (Sector next in Neighbours(s))
                {
                    if (!cameFrom.ContainsKey(next))
                    {
                        cameFrom[next] = s;
                        open.Enqueue(next);
                    }
                }
            }
        }

        private IEnumerable<Sector> Neighbours(Sector s)
        {
            if (s.Known)
            {
                return s.Links();
            }
            List<Sector> all = new List<Sector>(8);
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    Sector n = _state.Map.Get(s.Rift, s.X + dx, s.Y + dy);
                    if (n != null && n != s)
                    {
                        all.Add(n);
                    }
                }
            }
            return all;
        }

        private void Send(List<Sector> path)
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write((short)path.Count);
            foreach (Sector s in path)
            {
                payload.Write((sbyte)s.X);
                payload.Write((sbyte)s.Y);
            }
            _state.Send(Opcode.Course, payload);
        }
    }
}
