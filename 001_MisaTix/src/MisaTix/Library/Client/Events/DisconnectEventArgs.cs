/*
 * Signals that the connection ended; it has no data and no log line.
 */
namespace MisaTix.Library.Client.Events
{
    public class DisconnectEventArgs : GameEventArgs
    {
        public DisconnectEventArgs(IGameState state)
            : base(state, GameEventType.Disconnect)
        {
        }
    }
}
