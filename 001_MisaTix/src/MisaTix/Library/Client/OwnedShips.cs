using MisaTix.Library.Entities;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// Which of the ship classes the player owns, indexed by class.
    /// </summary>
    public class OwnedShips
    {
        private bool[] _owned = new bool[19];

        public void Set(bool[] owned)
        {
            _owned = owned;
        }

        public bool this[ShipClass shipClass]
        {
            get
            {
                int i = (int)shipClass;
                return i >= 0 && i < _owned.Length && _owned[i];
            }
        }
    }
}
