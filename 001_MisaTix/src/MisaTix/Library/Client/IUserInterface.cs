using MisaTix.Library.Client.Events;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// Receives every event the game state raises and passes it on to the user interface.
    /// </summary>
    public interface IUserInterface
    {
        void Show(GameEventArgs e);
    }
}
