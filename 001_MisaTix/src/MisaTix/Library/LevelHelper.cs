namespace MisaTix.Library
{
    public static class LevelHelper
    {
        private const int MaxLevel = 401;

        /// <summary>
        /// Total XP needed to reach each level up to 401: going from level n to n + 1 costs 100 * n.
        /// </summary>
        public static readonly int[] LevelXP = BuildLevelXP();

        private static int[] BuildLevelXP()
        {
            int[] xp = new int[MaxLevel + 1];
            for (int level = 1; level <= MaxLevel; level++)
            {
                xp[level] = 50 * level * (level - 1);
            }
            return xp;
        }

        /// <summary>
        /// Level with the progress to the next one as the fraction, e.g. 250 XP gives 2.5.
        /// </summary>
        internal static float GetLevel(int xp)
        {
            int level = 1;
            while (level < MaxLevel && LevelXP[level + 1] <= xp)
            {
                level++;
            }
            if (level == MaxLevel)
            {
                return MaxLevel;
            }
            return level + (xp - LevelXP[level]) / (float)(LevelXP[level + 1] - LevelXP[level]);
        }
    }
}
