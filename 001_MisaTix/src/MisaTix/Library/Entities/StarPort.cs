/*
 * Non-combat starport entity with fixed title and subtitle texts and a replaceable list of
 * equipment items.
 */
using System.Collections.Generic;
using System.Text;
using MisaTix.Library.Client;
using MisaTix.Library.Items;

namespace MisaTix.Library.Entities
{
    /// <summary>
    /// A sector's starport; its stock of items comes from UpdateEntityInventory.
    /// </summary>
    public class StarPort : NonCombatEntity
    {
        private List<EquipmentItem> _inventory = new List<EquipmentItem>();

        public StarPort(IGameState state, int id) : base(state, id)
        {
        }

        public override EntityType Type
        {
            get { return EntityType.Starport; }
        }

        public override string Title
        {
            get { return "StarPort"; }
        }

        public override string SubTitle
        {
            get { return "<Trade and Repair>"; }
        }

        public List<EquipmentItem> Inventory
        {
            get { return _inventory; }
            // Stores the given list reference itself, so the caller and the starport then share
            // one list.
            set { _inventory = value; }
        }

        public override void AppendName(StringBuilder sb, bool markup)
        {
            // Markup and relation are ignored, so the name is always the title text.
            sb.Append(Title);
        }
    }
}
