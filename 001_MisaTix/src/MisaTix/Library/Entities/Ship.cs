using System.Collections.Generic;
using System.Text;
using MisaTix.Library.Client;
using MisaTix.Library.Items;

namespace MisaTix.Library.Entities
{
    /// <summary>
    /// A player's ship: class, cargo, XP and the items in its equipment slots.
    /// </summary>
    public class Ship : PlayerCombatEntity
    {
        private readonly Dictionary<ItemType, EquipmentItem> _equipped = new Dictionary<ItemType, EquipmentItem>();
        private List<EquipmentItem> _inventory = new List<EquipmentItem>();
        private ShipClass _class = ShipClass.None;
        private int _xp;
        private bool _pvpFlag;
        private int _metals;
        private int _organics;
        private int _gas;
        private int _radioactives;
        private int _darkMatter;

        public Ship(IGameState state, int id) : base(state, id)
        {
        }

        public override EntityType Type
        {
            get { return EntityType.Ship; }
        }

        /// <summary>
        /// The owner's name, null while the owner is unknown.
        /// </summary>
        public override string Title
        {
            get { return Player == null ? null : Player.Name; }
        }

        /// <summary>
        /// The corporation in angle brackets, empty without one.
        /// </summary>
        public override string SubTitle
        {
            get
            {
                if (Corporation == null)
                {
                    return string.Empty;
                }
                StringBuilder sb = new StringBuilder(50);
                sb.Append("<");
                Corporation.AppendName(sb, false);
                sb.Append(">");
                return sb.ToString();
            }
        }

        public ShipClass Class
        {
            get { return _class; }
        }

        public List<EquipmentItem> Inventory
        {
            get { return _inventory; }
            set { _inventory = value; }
        }

        public int XP
        {
            get { return _xp; }
        }

        /// <summary>
        /// Level with progress as the fraction, from LevelHelper.LevelXP.
        /// </summary>
        public float Level
        {
            get { return LevelHelper.GetLevel(_xp); }
        }

        public bool PvPFlag
        {
            get { return _pvpFlag; }
        }

        public int Metals
        {
            get { return _metals; }
        }

        public int Organics
        {
            get { return _organics; }
        }

        public int Gas
        {
            get { return _gas; }
        }

        public int Radioactives
        {
            get { return _radioactives; }
        }

        public int DarkMatter
        {
            get { return _darkMatter; }
        }

        /// <summary>
        /// 2000 plus 500 per class step, plus the equipped items' hull bonus.
        /// </summary>
        public override int MaxHull
        {
            get
            {
                int hull = _class.BaseHull();
                foreach (EquipmentItem item in _equipped.Values)
                {
                    hull += item.MaxHullBonus;
                }
                return hull;
            }
        }

        /// <summary>
        /// 10 plus one per class step, plus the equipped items' EP bonus.
        /// </summary>
        public int MaxEP
        {
            get
            {
                int ep = _class.BaseEP();
                foreach (EquipmentItem item in _equipped.Values)
                {
                    ep += item.EPBonus;
                }
                return ep;
            }
        }

        /// <summary>
        /// Resource capacity of the equipped items, held for each resource.
        /// </summary>
        public int CargoSpace
        {
            get
            {
                int space = 0;
                foreach (EquipmentItem item in _equipped.Values)
                {
                    space += item.ResourceCapacity;
                }
                return space;
            }
        }

        public int UsedEP
        {
            get
            {
                int ep = 0;
                foreach (EquipmentItem item in _equipped.Values)
                {
                    ep += item.EPCost;
                }
                return ep;
            }
        }

        /// <summary>
        /// The item in a slot (PrimaryWeapon .. Personal), or for an item type the first equipped
        /// item of it; null when there is none.
        /// </summary>
        public EquipmentItem GetEquippedItem(ItemType type)
        {
            EquipmentItem item;
            if (_equipped.TryGetValue(type, out item))
            {
                return item;
            }
            foreach (EquipmentItem equipped in _equipped.Values)
            {
                if (equipped.Type == type)
                {
                    return equipped;
                }
            }
            return null;
        }

        /// <summary>
        /// A tap opens the ship's actions, whatever the relation.
        /// </summary>
        public override void OnClick()
        {
            ShowDetail();
        }

        public override void AppendName(StringBuilder sb, bool markup)
        {
            if (markup)
            {
                sb.Append(Library.Extensions.GetMarkup(Relation));
            }
            sb.Append(Player == null ? "?Unknown" : Player.Name);
            if (markup)
            {
                sb.Append("[-]");
            }
        }

        /// <summary>
        /// After the owner: class byte, XP int, PvP flag, five resource ints (metals, organics,
        /// gas, radioactives, dark matter), then a count byte and per equipped item its slot byte
        /// and the item.
        /// </summary>
        internal protected override void Set(IByteBuffer input)
        {
            base.Set(input);
            _class = (ShipClass)input.Get();
            _xp = input.GetInt();
            _pvpFlag = input.GetBool();
            _metals = input.GetInt();
            _organics = input.GetInt();
            _gas = input.GetInt();
            _radioactives = input.GetInt();
            _darkMatter = input.GetInt();
            _equipped.Clear();
            int count = input.Get();
            for (int i = 0; i < count; i++)
            {
                ItemType slot = (ItemType)input.Get();
                EquipmentItem item = EquipmentItem.Execute(input);
                if (item != null)
                {
                    _equipped[slot] = item;
                }
            }
        }
    }
}
