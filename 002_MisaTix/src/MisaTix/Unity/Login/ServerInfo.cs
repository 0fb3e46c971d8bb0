using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MisaTix.Library;
using MisaTix.Unity.UI;

namespace MisaTix.Unity.Login
{
    /// <summary>
    /// The server list, read from two web files. "serverinfo" has one line per server,
    /// "name%launch%rules%players%open", the line number being the server id. "serverip" has one
    /// line per address, "id%host%port", where id is a server id or "dev" for the test server; it
    /// is not needed in private server mode.
    /// </summary>
    public class ServerInfo
    {
        public const string StatusFileAlias = "serverinfo";
        public const string AddressFileAlias = "serverip";
        public const string DevServerKey = "dev";

        private static readonly ServerInfo _instance = new ServerInfo();

        private readonly List<ServerStatusInfo> _serverStatus = new List<ServerStatusInfo>();
        private readonly Dictionary<string, KeyValuePair<string, int>> _addresses = new Dictionary<string, KeyValuePair<string, int>>();

        public static ServerInfo Instance
        {
            get { return _instance; }
        }

        public bool isLoaded { get; private set; }

        /// <summary>
        /// Empty unless a file could be neither downloaded nor read from its cached copy.
        /// </summary>
        public string loadError { get; private set; }

        public IEnumerable<ServerStatusInfo> serverStatus
        {
            get { return _serverStatus; }
        }

        /// <summary>
        /// The address of a server id, or of DevServerKey; false when the list has none.
        /// </summary>
        public bool TryGetAddress(string key, out string host, out int port)
        {
            KeyValuePair<string, int> address;
            bool found = _addresses.TryGetValue(key, out address);
            host = address.Key;
            port = address.Value;
            return found;
        }

        /// <summary>
        /// A coroutine: loads both files (a failed download falls back to the cached copy) and
        /// replaces the list.
        /// </summary>
        public IEnumerator LoadFromWeb()
        {
            WebFileManager files = PreInstantiatedSingleton<WebFileManager>.Instance;
            IWebFileLoadOperation statusFile = files.LoadFile(StatusFileAlias);
            yield return statusFile;
            string statusText = statusFile.fileText;
            string addressText = null;
            string error = string.IsNullOrEmpty(statusText) ? statusFile.wwwError : null;
            if (!TibProxy.UsePrivateServer)
            {
                IWebFileLoadOperation addressFile = files.LoadFile(AddressFileAlias);
                yield return addressFile;
                addressText = addressFile.fileText;
                if (string.IsNullOrEmpty(addressText) && error == null)
                {
                    error = addressFile.wwwError;
                }
            }
            if (error != null)
            {
                loadError = string.IsNullOrEmpty(error) ? "Empty server list" : error;
                yield break;
            }

            _serverStatus.Clear();
            string[] lines = SplitLines(statusText);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] split = lines[i].Split('%');
                bool isOpen;
                if (split.Length != 5 || !bool.TryParse(split[4], out isOpen))
                {
                    Log.D(this, "LoadFromWeb", string.Format("Format error in server list line {0}", i));
                    continue;
                }
                _serverStatus.Add(new ServerStatusInfo
                {
                    id = (sbyte)i,
                    name = split[0],
                    launch = split[1],
                    rules = split[2],
                    players = split[3],
                    isOpen = isOpen
                });
            }

            _addresses.Clear();
            foreach (string line in SplitLines(addressText))
            {
                string[] split = line.Split('%');
                int port;
                if (split.Length != 3 || !int.TryParse(split[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out port))
                {
                    Log.D(this, "LoadFromWeb", "Format error in server address line: " + line);
                    continue;
                }
                _addresses[split[0].Trim()] = new KeyValuePair<string, int>(split[1].Trim(), port);
            }

            loadError = string.Empty;
            isLoaded = true;
        }

        private static string[] SplitLines(string text)
        {
            return (text ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }
    }
}
