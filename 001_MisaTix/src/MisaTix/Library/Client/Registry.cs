using System;
using System.Collections.Generic;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// Players, corporations, alliances or auctions by id. Get creates an unknown id on first use;
    /// a negative id means none and gives null.
    /// </summary>
    public class Registry<T> where T : class
    {
        private readonly Dictionary<int, T> _items = new Dictionary<int, T>();
        private readonly Func<int, T> _create;

        internal Registry(Func<int, T> create)
        {
            _create = create;
        }

        public IEnumerable<T> Values
        {
            get { return _items.Values; }
        }

        public T Get(int id)
        {
            if (id < 0)
            {
                return null;
            }
            T item;
            if (!_items.TryGetValue(id, out item))
            {
                item = _create(id);
                _items.Add(id, item);
            }
            return item;
        }

        internal void Remove(int id)
        {
            _items.Remove(id);
        }
    }
}
