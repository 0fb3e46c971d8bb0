using System.Collections.Generic;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// Every entity the client has been told about, by id.
    /// </summary>
    public class EntityRegistry
    {
        private readonly Dictionary<int, Entity> _entities = new Dictionary<int, Entity>();

        /// <summary>
        /// Null when the id is unknown or the entity is not a T.
        /// </summary>
        public T Get<T>(int id) where T : Entity
        {
            Entity entity;
            _entities.TryGetValue(id, out entity);
            return entity as T;
        }

        public void Add(Entity entity)
        {
            _entities[entity.ID] = entity;
        }
    }
}
