using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// A yes/no question from the server: prompt id, text. The answer goes back with the id.
    /// </summary>
    public class AcceptDeclinePrompt : Command
    {
        private readonly int _id;
        private readonly string _text;

        protected internal AcceptDeclinePrompt(IByteBuffer input)
        {
            _id = input.GetInt();
            _text = input.GetString();
        }

        public override void Execute(GameState state)
        {
            state.UI.Show(new AcceptDeclineWindowEventArgs(state, _id, _text));
        }
    }
}
