using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;

namespace MisaTix.Unity
{
    /// <summary>
    /// The mock's way into the player's sector: an added entity arrives as one the server sent.
    /// </summary>
    public class MockLocalEntities
    {
        /// <summary>
        /// Registers the entity with its game state, puts it among the sector's entities (and so
        /// in the entity list's columns) and raises its arrival, as EntityArrive does.
        /// </summary>
        public void AddEntity(Entity entity)
        {
            IGameState state = entity.State;
            state.Entities.Add(entity);
            if (!state.Local.Contains(entity))
            {
                state.Local.Add(entity);
                state.UI.Show(new EntityArriveEventArgs(state, entity));
            }
        }
    }
}
