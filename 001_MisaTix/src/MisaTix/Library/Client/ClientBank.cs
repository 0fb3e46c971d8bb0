/*
 * Snapshot of the player's banked currencies and stored items, set from inside the library.
 */
using System.Collections.Generic;
using MisaTix.Library.Items;

namespace MisaTix.Library.Client
{
    public class ClientBank
    {
        private List<EquipmentItem> _items = new List<EquipmentItem>();

        public int Credits { get; internal set; }
        public int BlackDollars { get; internal set; }
        public float RewardPoints { get; internal set; }
        public int CombatPoints { get; internal set; }

        public IEnumerable<EquipmentItem> Items
        {
            get { return _items; }
        }

        public int ItemCount
        {
            get { return _items.Count; }
        }

        public void Set(List<EquipmentItem> items)
        {
            // Keeps the caller's list itself, so later changes to that list show through Items and
            // ItemCount.
            _items = items;
        }
    }
}
