namespace MisaTix.Unity.Login
{
    /// <summary>
    /// One game server as the server list describes it. The id is its line in the list.
    /// </summary>
    public class ServerStatusInfo
    {
        public sbyte id;
        public string name;
        public string launch;
        public string rules;
        public string players;

        /// <summary>
        /// Open for new accounts.
        /// </summary>
        public bool isOpen;
    }
}
