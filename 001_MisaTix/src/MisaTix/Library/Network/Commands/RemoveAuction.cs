using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// An auction that was sold, cancelled or expired: its id.
    /// </summary>
    public class RemoveAuction : Command
    {
        private readonly int _id;

        protected internal RemoveAuction(IByteBuffer input)
        {
            _id = input.GetInt();
        }

        public override void Execute(GameState state)
        {
            state.Auctions.Remove(_id);
        }
    }
}
