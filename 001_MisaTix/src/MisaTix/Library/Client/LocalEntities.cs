/*
 * Holds the entities of the player's current sector and builds filtered, sorted views of them for
 * four list columns. GameState clears the list when its player changes sector, and other library
 * code adds and removes entities through the internal methods. Each column reads the matching
 * SortedUnitFilter from MySettings on every access, so a settings change shows on the next read.
 */
using System.Collections.Generic;
using System.Linq;
using MisaTix.Library.Client.Settings;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// The entities in the player's sector, and the four entity-list columns drawn from them.
    /// </summary>
    public class LocalEntities
    {
        private readonly GameState _state;
        private readonly List<Entity> _entities = new List<Entity>();

        internal LocalEntities(GameState state)
        {
            _state = state;
        }

        public Garrison Garrison
        {
            // The first garrison in arrival order, or null when the sector has none; Planet and
            // StarPort below work the same way.
            get { return _entities.OfType<Garrison>().FirstOrDefault(); }
        }

        public Planet Planet
        {
            get { return _entities.OfType<Planet>().FirstOrDefault(); }
        }

        public StarPort StarPort
        {
            get { return _entities.OfType<StarPort>().FirstOrDefault(); }
        }

        public IEnumerable<Entity> ColumnA
        {
            get { return Column(s => s.ColumnA); }
        }

        public IEnumerable<Entity> ColumnB
        {
            get { return Column(s => s.ColumnB); }
        }

        public IEnumerable<Entity> ColumnC
        {
            get { return Column(s => s.ColumnC); }
        }

        public IEnumerable<Entity> ColumnD
        {
            get { return Column(s => s.ColumnD); }
        }

        /// <summary>
        /// The entities whose toggle is on in the column's filter, in the toggles' sort order;
        /// all of them before there are settings.
        /// </summary>
        private IEnumerable<Entity> Column(System.Func<EntityListSettings, SortedUnitFilter> column)
        {
            // Before login the settings are null, so every column shows the whole list unfiltered.
            if (_state.MySettings == null)
            {
                return _entities.ToList();
            }
            SortedUnitFilter filter = column(_state.MySettings.EntityList);
            // An entity with no toggle, or with its toggle off, is dropped; OrderBy is stable, so
            // equal sort orders keep arrival order, and ToList returns a snapshot that later adds
            // or removes do not change.
            return _entities
                .Select(e => new { Entity = e, Toggle = filter.For(e) })
                .Where(x => x.Toggle != null && x.Toggle.Value)
                .OrderBy(x => x.Toggle.SortOrder)
                .Select(x => x.Entity)
                .ToList();
        }

        internal bool Contains(Entity entity)
        {
            return _entities.Contains(entity);
        }

        internal void Add(Entity entity)
        {
            // Appends without checking for duplicates; Contains is the separate check.
            _entities.Add(entity);
        }

        internal bool Remove(Entity entity)
        {
            return _entities.Remove(entity);
        }

        internal void Clear()
        {
            _entities.Clear();
        }
    }
}
