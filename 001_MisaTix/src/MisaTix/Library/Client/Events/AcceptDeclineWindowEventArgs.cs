/*
 * Carries a yes/no question and sends back the player's answer, tagged with the question's id.
 */
using MisaTix.Library.Network;

namespace MisaTix.Library.Client.Events
{
    /// <summary>
    /// A yes/no question from the server; Accept or Decline sends the answer.
    /// </summary>
    public class AcceptDeclineWindowEventArgs : GameEventArgs
    {
        private readonly GameState _state;
        /// <summary>
        /// The server's id for the question, sent back so the answer can be matched to it.
        /// </summary>
        private readonly int _id;

        public AcceptDeclineWindowEventArgs(GameState state, int id, string text)
            : base(state, GameEventType.AcceptDecline)
        {
            _state = state;
            _id = id;
            Text = text;
        }

        public string Text { get; private set; }

        public void Accept()
        {
            Reply(true);
        }

        public void Decline()
        {
            Reply(false);
        }

        private void Reply(bool accept)
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write(_id);
            // The answer goes as one byte: 1 for accept, 0 for decline.
            payload.Write(accept);
            _state.Send(Opcode.AcceptDeclineReply, payload);
        }
    }
}
