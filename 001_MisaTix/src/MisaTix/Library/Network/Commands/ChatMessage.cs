using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// A chat line or server event text: text, receiver, sender, chat type.
    /// </summary>
    public class ChatMessage : Command
    {
        private readonly string _text;
        private readonly string _receiver;
        private readonly string _sender;
        private readonly ChatType _type;

        protected internal ChatMessage(IByteBuffer input)
        {
            _text = input.GetString();
            _receiver = input.GetString();
            _sender = input.GetString();
            _type = (ChatType)input.Get();
        }

        public override void Execute(GameState state)
        {
            // Private messages from others are remembered for the reply button.
            if (_type == ChatType.Personal && !string.IsNullOrEmpty(_sender) && (state.MyPlayer == null || state.MyPlayer.Name != _sender))
            {
                state.AddReply(_sender);
            }
            state.UI.Show(new ChatEventArgs(state, _text, _receiver, _sender, _type));
        }
    }
}
