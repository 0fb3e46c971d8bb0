using System.Collections.Generic;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// Server-wide settings, filled by the server's UpdateModerators message.
    /// </summary>
    public static class GameSettings
    {
        public static IEnumerable<string> ModeratorList { get; internal set; } = new List<string>();
    }
}
