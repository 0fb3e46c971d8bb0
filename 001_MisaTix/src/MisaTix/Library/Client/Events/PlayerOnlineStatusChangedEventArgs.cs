/*
 * Reports a player coming online or going offline as a log line. The line is shown only for
 * players on the player's friends list.
 */
using System.Text;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Library.Client.Events
{
    public class PlayerOnlineStatusChangedEventArgs : GameEventArgs
    {
        public PlayerOnlineStatusChangedEventArgs(IGameState state, ClientPlayer source, bool isOnline)
            : base(state, GameEventType.PlayerOnlineStatusChanged)
        {
            Source = source;
            IsOnline = isOnline;
        }

        public ClientPlayer Source { get; private set; }
        public bool IsOnline { get; private set; }

        public override void AppendText(StringBuilder sb)
        {
            Source.AppendName(sb, true);
            sb.Append(IsOnline ? " is now online" : " is now offline");
        }

        /// <summary>
        /// Only friends' comings and goings are shown.
        /// </summary>
        public override bool IsVisible(GameEventsFilter filter)
        {
            // The filter switch is checked first. Friends are matched by name, and while no
            // settings are loaded the line stays hidden.
            return filter.Misc.FriendOnlineStatus && State.MySettings != null && State.MySettings.Social.IsFriend(Source.Name);
        }
    }
}
