using System.Collections.Generic;
using System.Text;
using MisaTix.Library.Client;
using MisaTix.Library.Items;

namespace MisaTix.Library.Entities
{
    /// <summary>
    /// A corporation's garrison; its level counts like a planet class and indexes NUMERALS.
    /// </summary>
    public class Garrison : PlayerCombatEntity
    {
        private List<EquipmentItem> _inventory = new List<EquipmentItem>();
        private int _level;
        private float _progress;

        public Garrison(IGameState state, int id) : base(state, id)
        {
        }

        public override EntityType Type
        {
            get { return EntityType.Garrison; }
        }

        public override string Title
        {
            get { return "Garrison"; }
        }

        /// <summary>
        /// The owner's name without brackets, as in "X's GARRISON RANK IV".
        /// </summary>
        public override string SubTitle
        {
            get
            {
                StringBuilder sb = new StringBuilder(50);
                this.AppendOwner(sb);
                return sb.ToString();
            }
        }

        public List<EquipmentItem> Inventory
        {
            get { return _inventory; }
            set { _inventory = value; }
        }

        public int Level
        {
            get { return _level; }
        }

        public float Progress
        {
            get { return _progress; }
        }

        /// <summary>
        /// Like a planet of the same class value: (38 + level) x 480.
        /// </summary>
        public override int MaxHull
        {
            get { return (38 + _level) * 480; }
        }

        /// <summary>
        /// A tap opens the garrison dialog, whatever the relation.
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
            this.AppendOwner(sb);
            sb.Append("'s Garrison");
            if (markup)
            {
                sb.Append("[-]");
            }
        }

        /// <summary>
        /// After the owner: level byte and research progress float.
        /// </summary>
        internal protected override void Set(IByteBuffer input)
        {
            base.Set(input);
            _level = input.Get();
            _progress = input.GetFloat();
        }
    }
}
