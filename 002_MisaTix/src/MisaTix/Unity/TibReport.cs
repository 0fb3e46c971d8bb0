using System;
using UnityEngine;

namespace MisaTix.Unity
{
    /// <summary>
    /// Reporting a player: opens the report page in the system browser.
    /// </summary>
    public static class TibReport
    {
        private const string playerReportKey = "playerReport";

        /// <summary>
        /// The "playerReport" URI format takes the player name as {0} and the report text as {1}.
        /// </summary>
        public static void Open(string playerName, string text)
        {
            string url = string.Format(WebFiles.GetUriFormat(playerReportKey), Uri.EscapeDataString(playerName), Uri.EscapeDataString(text));
            Application.OpenURL(url);
        }
    }
}
