/*
 * Reads an id, looks it up in the game state's entity table, drops that entity from the local set,
 * clears a matching attack target and then tells the UI.
 */
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// An entity has left the player's sector: its id. An attack on it ends.
    /// </summary>
    public class EntityExit : Command
    {
        private readonly int _id;

        protected internal EntityExit(IByteBuffer input)
        {
            _id = input.GetInt();
        }

        public override void Execute(GameState state)
        {
            Entity entity = state.Entities.Get<Entity>(_id);
            // Nothing happens for an unknown id or when Remove returns false, so the UI only hears
            // of an exit that took effect.
            if (entity != null && state.Local.Remove(entity))
            {
                if (state.MyAttackTarget == entity)
                {
                    state.MyAttackTarget = null;
                }
                state.UI.Show(new EntityExitEventArgs(state, entity));
            }
        }
    }
}
