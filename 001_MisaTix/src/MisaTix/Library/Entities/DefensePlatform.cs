/*
 * Represents a player-owned combat unit titled "Defense Platform". Its subtitle is the owner
 * label, and AppendName can wrap the name in relation markup.
 */
using System.Text;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
    /// <summary>
    /// Player-owned unit with a fixed hull of 10000.
    /// </summary>
    public class DefensePlatform : PlayerCombatEntity
    {
        public DefensePlatform(IGameState state, int id) : base(state, id)
        {
        }

        public override EntityType Type
        {
            get { return EntityType.DefensePlatform; }
        }

        public override string Title
        {
            get { return "Defense Platform"; }
        }

        public override string SubTitle
        {
            // The label uses the alliance name if there is one, otherwise the corporation's,
            // otherwise the player's, and "?Unknown" if there are none.
            get { return this.OwnerLabel(); }
        }

        public override int MaxHull
        {
            get { return 10000; }
        }

        public override void AppendName(StringBuilder sb, bool markup)
        {
            if (markup)
            {
                // The relation tag opened here is closed by the "[-]" appended below; both appends
                // depend on the same markup flag so they always come as a pair.
                sb.Append(Library.Extensions.GetMarkup(Relation));
            }
            sb.Append("Defense Platform");
            if (markup)
            {
                sb.Append("[-]");
            }
        }
    }
}
