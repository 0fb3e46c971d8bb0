/*
 * Carries the bank's item list exactly as given. It keeps the base IsVisible, so it never adds a
 * line to the chat or event log.
 */
using System.Collections.Generic;
using MisaTix.Library.Items;

namespace MisaTix.Library.Client.Events
{
    public class BankChangedEventArgs : GameEventArgs
    {
        public BankChangedEventArgs(IGameState state, List<EquipmentItem> items)
            : base(state, GameEventType.BankChanged)
        {
            Items = items;
        }

        public List<EquipmentItem> Items { get; private set; }
    }
}
