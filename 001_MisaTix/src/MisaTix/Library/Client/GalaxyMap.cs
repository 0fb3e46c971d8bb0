/*
 * Creates every Sector of normal and rift space once, 6400 per space, so callers keep stable
 * references and Get only has to turn off-grid coordinates into null.
 */
namespace MisaTix.Library.Client
{
    /// <summary>
    /// The sectors of normal and rift space, indexed [x, y] from 0 to 79.
    /// </summary>
    public class GalaxyMap
    {
        internal const int Size = 80;

        internal GalaxyMap(GameState state)
        {
            NormalSpace = new Sector[Size, Size];
            RiftSpace = new Sector[Size, Size];
            for (int x = 0; x < Size; x++)
            {
                for (int y = 0; y < Size; y++)
                {
                    NormalSpace[x, y] = new Sector(state, false, x, y);
                    RiftSpace[x, y] = new Sector(state, true, x, y);
                }
            }
        }

        public Sector[,] NormalSpace { get; private set; }
        public Sector[,] RiftSpace { get; private set; }

        /// <summary>
        /// Null outside the map.
        /// </summary>
        public Sector Get(bool rift, int x, int y)
        {
            // Neighbour scans at an edge ask for x or y of -1 or 80; those get null rather than an
            // index exception.
            if (x < 0 || y < 0 || x >= Size || y >= Size)
            {
                return null;
            }
            return rift ? RiftSpace[x, y] : NormalSpace[x, y];
        }
    }
}
