using MisaTix.Library.Client;

namespace MisaTix.Unity
{
    /// <summary>
    /// What the mock entities take from the running game state.
    /// </summary>
    public class MockGameState
    {
        /// <summary>
        /// The player's sector in the current game state; null before a location is known.
        /// </summary>
        public Sector moqMyLoc
        {
            get { return TibProxy.gameState.MyLoc; }
        }
    }
}
