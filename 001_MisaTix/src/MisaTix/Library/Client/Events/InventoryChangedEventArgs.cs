/*
 * Carries an entity and its item list, both kept as given references. It keeps the base IsVisible,
 * so it adds no line to the chat or event log.
 */
using System.Collections.Generic;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;

namespace MisaTix.Library.Client.Events
{
    public class InventoryChangedEventArgs : GameEventArgs
    {
        public InventoryChangedEventArgs(IGameState state, Entity source, List<EquipmentItem> items)
            : base(state, GameEventType.InventoryChanged)
        {
            Source = source;
            Items = items;
        }

        public Entity Source { get; private set; }
        public List<EquipmentItem> Items { get; private set; }
    }
}
