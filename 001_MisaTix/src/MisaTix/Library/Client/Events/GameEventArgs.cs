using System;
using System.Text;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Library.Client.Events
{
    /// <summary>
    /// Base of the events the game state raises. Events with a line for the chat windows and the
    /// event log override AppendText and IsVisible; the others are never shown there.
    /// </summary>
    public abstract class GameEventArgs : EventArgs
    {
        protected GameEventArgs(IGameState state, GameEventType eventType)
        {
            State = state;
            EventType = eventType;
        }

        public IGameState State { get; private set; }

        public GameEventType EventType { get; private set; }

        public virtual void AppendText(StringBuilder sb)
        {
        }

        public virtual bool IsVisible(GameEventsFilter filter)
        {
            return false;
        }
    }
}
