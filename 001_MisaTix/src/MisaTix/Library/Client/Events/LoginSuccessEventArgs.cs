/*
 * Signals a completed login; it has no data and no log line.
 */
namespace MisaTix.Library.Client.Events
{
    public class LoginSuccessEventArgs : GameEventArgs
    {
        public LoginSuccessEventArgs(IGameState state)
            : base(state, GameEventType.LoginSuccess)
        {
        }
    }
}
