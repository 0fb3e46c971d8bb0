using System.Text;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
    /// <summary>
    /// A floating crate; this base is a crate holding an item, the subclasses hold resources or
    /// money.
    /// </summary>
    public class CargoEntity : NonCombatEntity
    {
        public CargoEntity(IGameState state, int id) : base(state, id)
        {
        }

        public override EntityType Type
        {
            get { return EntityType.Cargo_Item; }
        }

        public override string Title
        {
            get { return "Cargo"; }
        }

        public override string SubTitle
        {
            get { return "<Item>"; }
        }

        public override void AppendName(StringBuilder sb, bool markup)
        {
            sb.Append(Title);
        }
    }
}
