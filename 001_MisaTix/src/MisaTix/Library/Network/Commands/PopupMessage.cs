using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// A message box from the server, such as a refused login: text, closable flag.
    /// </summary>
    public class PopupMessage : Command
    {
        private readonly string _text;
        private readonly bool _canClose;

        protected internal PopupMessage(IByteBuffer input)
        {
            _text = input.GetString();
            _canClose = input.GetBool();
        }

        public override void Execute(GameState state)
        {
            state.UI.Show(new PopupWindowEventArgs(state, _text, _canClose));
        }
    }
}
