/*
 * Represents an asteroid in a sector. Its class is read from the server data after the base
 * fields, and the title, kind label and plain name are all built from that class.
 */
using System.Text;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
    public class Asteroid : NonCombatEntity
    {
        /// <summary>
        /// The class stays None until Set runs. Title then reads "None Asteroid", and Kind turns
        /// -128 into -32, which is out of range and gives "Unknown".
        /// </summary>
        private AsteroidClass _class = AsteroidClass.None;

        public Asteroid(IGameState state, int id) : base(state, id)
        {
        }

        public override EntityType Type
        {
            get { return EntityType.Asteroid; }
        }

        /// <summary>
        /// E.g. "Nife Asteroid".
        /// </summary>
        public override string Title
        {
            get { return _class + " Asteroid"; }
        }

        /// <summary>
        /// The kind, e.g. "&lt;Rock&gt;".
        /// </summary>
        public override string SubTitle
        {
            // For example, Si has the value 4, and 4 / 4 = 1 gives "<Metal>".
            get { return "<" + _class.Kind() + ">"; }
        }

        public AsteroidClass Class
        {
            get { return _class; }
        }

        public override void AppendName(StringBuilder sb, bool markup)
        {
            sb.Append(Title);
        }

        /// <summary>
        /// After the base: the class byte.
        /// </summary>
        internal protected override void Set(IByteBuffer input)
        {
            base.Set(input);
            // The byte is cast straight to the enum; a value with no name prints as a number in
            // Title.
            _class = (AsteroidClass)input.Get();
        }
    }
}
