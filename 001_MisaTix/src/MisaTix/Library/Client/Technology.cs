using MisaTix.Library.Entities;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// A corporation's research: bit n set means TechnologyType n is researched; each costs a point.
    /// </summary>
    public class Technology
    {
        private readonly int _researched;

        internal Technology(int researched)
        {
            _researched = researched;
        }

        public bool this[TechnologyType type]
        {
            get { return (_researched & (1 << (int)type)) != 0; }
        }

        public bool AdvancedDrones
        {
            get { return this[TechnologyType.AdvancedDrones]; }
        }

        public int PointsUsed
        {
            get { return System.Numerics.BitOperations.PopCount((uint)_researched); }
        }
    }
}
