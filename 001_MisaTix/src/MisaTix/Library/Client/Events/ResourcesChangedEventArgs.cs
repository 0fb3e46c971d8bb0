/*
 * Carries only the entity, with no cargo values, and adds no line to the chat or event log.
 */
using MisaTix.Library.Entities;

namespace MisaTix.Library.Client.Events
{
    /// <summary>
    /// A ship's cargo may have changed.
    /// </summary>
    public class ResourcesChangedEventArgs : GameEventArgs
    {
        public ResourcesChangedEventArgs(IGameState state, Entity source)
            : base(state, GameEventType.ResourcesChanged)
        {
            Source = source;
        }

        public Entity Source { get; private set; }
    }
}
