/*
 * Reads a byte-counted list of names and, on Execute, makes it the new GameSettings.ModeratorList.
 */
using System.Collections.Generic;
using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// The moderators' names: a count byte, then the names.
    /// </summary>
    public class UpdateModerators : Command
    {
        private readonly List<string> _names;

        protected internal UpdateModerators(IByteBuffer input)
        {
            // The count comes from a single signed byte, so a list holds at most 127 names.
            int count = input.Get();
            _names = new List<string>(count);
            for (int i = 0; i < count; i++)
            {
                _names.Add(input.GetString());
            }
        }

        public override void Execute(GameState state)
        {
            // The whole list is replaced rather than merged, so a name dropped by the server
            // disappears here too.
            GameSettings.ModeratorList = _names;
        }
    }
}
