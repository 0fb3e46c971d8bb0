using System;
using System.Collections.Generic;

namespace MisaTix.Unity
{
    /// <summary>
    /// Web page addresses built from the URI formats defined in WebFileManager.
    /// </summary>
    public static class WebFiles
    {
        private const string playerLeaderboardKey = "playerLeaderboard";

        /// <summary>
        /// The "playerLeaderboard" format takes the player name as {0} and the server id as {1}.
        /// </summary>
        public static string GetPlayerLeaderboardUrl(string name, sbyte serverId)
        {
            return string.Format(GetUriFormat(playerLeaderboardKey), Uri.EscapeDataString(name), serverId);
        }

        /// <summary>
        /// Throws KeyNotFoundException when WebFileManager defines no URI under the key.
        /// </summary>
        internal static string GetUriFormat(string uriKey)
        {
            string format;
            if (!WebFileManager.Instance.definedUriLocations.TryGetValue(uriKey, out format))
            {
                throw new KeyNotFoundException("Could not find URI " + uriKey + " in WebFileManager");
            }
            return format;
        }
    }
}
