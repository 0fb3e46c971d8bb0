namespace MisaTix.Library.Client
{
    public static class SectorLink
    {
        /// <summary>
        /// Bit i of the link byte opens direction i, clockwise from NW: NW, N, NE, E, SE, S, SW, W.
        /// </summary>
        public static bool[] Get(sbyte linkConfig)
        {
            bool[] links = new bool[8];
            for (int i = 0; i < links.Length; i++)
            {
                links[i] = (((byte)linkConfig >> i) & 1) != 0;
            }
            return links;
        }
    }
}
