/*
 * Carries a popup message and whether the player may close it; it adds no line to the log.
 */
namespace MisaTix.Library.Client.Events
{
    public class PopupWindowEventArgs : GameEventArgs
    {
        public PopupWindowEventArgs(IGameState state, string text, bool canClose)
            : base(state, GameEventType.Popup)
        {
            Text = text;
            CanClose = canClose;
        }

        public string Text { get; private set; }
        public bool CanClose { get; private set; }
    }
}
