/*
 * Names an entity whose details are to be shown; it has no other data and no log line.
 */
using MisaTix.Library.Entities;

namespace MisaTix.Library.Client.Events
{
    public class ShowEntityDetailEventArgs : GameEventArgs
    {
        public ShowEntityDetailEventArgs(IGameState state, Entity source)
            : base(state, GameEventType.ShowEntityDetail)
        {
            Source = source;
        }

        public Entity Source { get; private set; }
    }
}
