/*
 * Represents a player-owned combat unit titled "Fighter". Its subtitle is the owner label, and its
 * maximum hull is a tenth of a defense platform's.
 */
using System.Text;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
    /// <summary>
    /// Player-owned unit with a fixed hull of 1000.
    /// </summary>
    public class Fighter : PlayerCombatEntity
    {
        public Fighter(IGameState state, int id) : base(state, id)
        {
        }

        public override EntityType Type
        {
            get { return EntityType.Fighter; }
        }

        public override string Title
        {
            get { return "Fighter"; }
        }

        public override string SubTitle
        {
            // The label uses the alliance name, otherwise the corporation's, otherwise the
            // player's, and "?Unknown" if there are none.
            get { return this.OwnerLabel(); }
        }

        public override int MaxHull
        {
            get { return 1000; }
        }

        public override void AppendName(StringBuilder sb, bool markup)
        {
            if (markup)
            {
                // Only when markup is requested is the name wrapped: the relation tag goes first
                // and "[-]" closes it after the name.
                sb.Append(Library.Extensions.GetMarkup(Relation));
            }
            sb.Append("Fighter");
            if (markup)
            {
                sb.Append("[-]");
            }
        }
    }
}
