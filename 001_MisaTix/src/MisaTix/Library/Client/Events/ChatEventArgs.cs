using System;
using System.Linq;
using System.Text;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Library.Client.Events
{
    /// <summary>
    /// A chat line or a server event message; the server sends both as chat.
    /// </summary>
    public class ChatEventArgs : GameEventArgs
    {
        public ChatEventArgs(IGameState state, string text, string receiver, string sender, ChatType type)
            : base(state, GameEventType.Chat)
        {
            Text = text;
            Receiver = receiver;
            Sender = sender;
            Type = type;
        }

        public string Text { get; private set; }
        public string Receiver { get; private set; }
        public string Sender { get; private set; }
        public ChatType Type { get; private set; }

        /// <summary>
        /// "sender: text"; a private line reads "From sender: " or, for the player's own,
        /// "To receiver: ". Lines without a sender are the text alone.
        /// </summary>
        public override void AppendText(StringBuilder sb)
        {
            if (Type == ChatType.Personal)
            {
                bool mine = State != null && State.MyPlayer != null && State.MyPlayer.Name == Sender;
                sb.Append(mine ? "To " : "From ").Append(mine ? Receiver : Sender).Append(": ");
            }
            else if (!string.IsNullOrEmpty(Sender))
            {
                sb.Append(Sender).Append(": ");
            }
            sb.Append(Text);
        }

        /// <summary>
        /// Shown when the filter lets its chat kind through and the sender is not ignored.
        /// </summary>
        public override bool IsVisible(GameEventsFilter filter)
        {
            if (State != null && State.MySettings != null && !string.IsNullOrEmpty(Sender) &&
                State.MySettings.Social.IgnoreList.Any(f => string.Equals(f.Value, Sender, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }
            ChatFilter chat = filter.Chat;
            switch (Type)
            {
                case ChatType.ServerEvents: return chat.Universe;
                case ChatType.ServerWide: return chat.Server;
                case ChatType.Sector: return chat.Sector;
                case ChatType.Corp: return chat.Corp;
                case ChatType.Alliance: return chat.Alliance;
                case ChatType.Market: return chat.Market;
                case ChatType.Personal: return chat.Private;
                case ChatType.Events:
                case ChatType.logged: return chat.Event;
                default: return chat.Alert;
            }
        }
    }
}
