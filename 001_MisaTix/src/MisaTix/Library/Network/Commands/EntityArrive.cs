/*
 * Adds or refreshes one entity in the player's sector. Execute finds the id in state.Entities and
 * builds a new object of the right class when the id is missing or its type differs. It then lets
 * the entity read its data and registers it in state.Local, raising an arrival event the first
 * time. Ships also raise a resources-changed event on every message.
 */
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// An entity in the player's sector, new or changed: id, entity type, then the entity's own
    /// data as its Set reads it. The data is kept raw until the entity exists.
    /// </summary>
    public class EntityArrive : Command
    {
        private readonly int _id;
        private readonly EntityType _type;
        private readonly IByteBuffer _data;

        protected internal EntityArrive(IByteBuffer input)
        {
            _id = input.GetInt();
            _type = (EntityType)input.Get();
            // The remaining payload stays unread here. Execute passes this same buffer to the
            // entity, so its read position must still sit just past the type byte when that
            // happens.
            _data = input;
        }

        public override void Execute(GameState state)
        {
            Entity entity = state.Entities.Get<Entity>(_id);
            // When a known id arrives with another type, for example an id held as an Npc now sent
            // as a Ship, a fresh object of the new class is built, so Set never parses data meant
            // for a different class.
            if (entity == null || entity.Type != _type)
            {
                entity = Create(state, _id, _type);
                state.Entities.Add(entity);
            }
            entity.Set(_data);
            // The arrival event fires only when the entity is not yet in the local list; later
            // messages for it only refresh its data.
            if (!state.Local.Contains(entity))
            {
                state.Local.Add(entity);
                state.UI.Show(new EntityArriveEventArgs(state, entity));
            }
            // This check comes after Set, so the event sees the ship's new data, and it fires on
            // every update rather than only the first.
            if (entity.Type == EntityType.Ship)
            {
                state.UI.Show(new ResourcesChangedEventArgs(state, entity));
            }
        }

        private static Entity Create(GameState state, int id, EntityType type)
        {
            switch (type)
            {
                case EntityType.Ship: return new Ship(state, id);
                case EntityType.Npc: return new Npc(state, id);
                case EntityType.Planet: return new Planet(state, id);
                case EntityType.Mines: return new Mines(state, id);
                case EntityType.Repair: return new RepairDrone(state, id);
                case EntityType.Starport: return new StarPort(state, id);
                case EntityType.Garrison: return new Garrison(state, id);
                case EntityType.Asteroid: return new Asteroid(state, id);
                case EntityType.Cargo_Money: return new CargoMoney(state, id);
                case EntityType.Cargo_Resources: return new CargoResource(state, id);
                case EntityType.DefensePlatform: return new DefensePlatform(state, id);
                case EntityType.Fighter: return new Fighter(state, id);
                case EntityType.Intradictor: return new Intradictor(state, id);
                // Unlisted entity types fall back to a plain CargoEntity instead of failing.
                default: return new CargoEntity(state, id);
            }
        }
    }
}
