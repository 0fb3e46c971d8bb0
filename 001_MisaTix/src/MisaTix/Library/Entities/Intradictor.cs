/*
 * Player-owned combat entity whose maximum hull is a constant 5000, not derived from level, class
 * or equipment as it is for Garrison and Ship. Title and name are fixed texts, and the subtitle
 * comes from the owner label.
 */
using System.Text;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
    /// <summary>
    /// Player-owned unit with a fixed hull of 5000.
    /// </summary>
    public class Intradictor : PlayerCombatEntity
    {
        public Intradictor(IGameState state, int id) : base(state, id)
        {
        }

        public override EntityType Type
        {
            get { return EntityType.Intradictor; }
        }

        public override string Title
        {
            get { return "Intradictor"; }
        }

        public override string SubTitle
        {
            get { return this.OwnerLabel(); }
        }

        public override int MaxHull
        {
            get { return 5000; }
        }

        public override void AppendName(StringBuilder sb, bool markup)
        {
            if (markup)
            {
                sb.Append(Library.Extensions.GetMarkup(Relation));
            }
            sb.Append("Intradictor");
            // The closing tag is written only when the colour tag was, which keeps the pair
            // balanced.
            if (markup)
            {
                sb.Append("[-]");
            }
        }
    }
}
