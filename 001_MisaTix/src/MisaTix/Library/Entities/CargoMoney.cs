/*
 * A crate of money whose Set reads two ints after the inherited entity fields, and whose Title
 * shows BlackDollars when it holds any, otherwise credits.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
    public class CargoMoney : CargoEntity
    {
        private int _credits;
        private int _blackDollars;

        public CargoMoney(IGameState state, int id) : base(state, id)
        {
        }

        public override EntityType Type
        {
            get { return EntityType.Cargo_Money; }
        }

        /// <summary>
        /// E.g. "500 Credits", or the BlackDollars when there are any.
        /// </summary>
        public override string Title
        {
            // Credits are not shown at all while BlackDollars are positive.
            get { return _blackDollars > 0 ? _blackDollars + " BlackDollars" : _credits + " Credits"; }
        }

        public override string SubTitle
        {
            get { return "<Money>"; }
        }

        public int BlackDollars
        {
            get { return _blackDollars; }
        }

        /// <summary>
        /// After the base: credits int and BlackDollars int.
        /// </summary>
        internal protected override void Set(IByteBuffer input)
        {
            // The inherited fields come first in the data, so the base call must run before these
            // two reads or they would be misaligned.
            base.Set(input);
            _credits = input.GetInt();
            _blackDollars = input.GetInt();
        }
    }
}
