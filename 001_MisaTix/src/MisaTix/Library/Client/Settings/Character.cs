using System;
using MisaTix.Library.Entities;

namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// What the login screen shows of an account's character on one server.
    /// </summary>
    public class Character
    {
        public int ServerID { get; set; }
        public string Corporation { get; set; }
        public float Level { get; set; }
        public ShipClass Ship { get; set; }

        /// <summary>
        /// DateTime.MinValue when never played.
        /// </summary>
        public DateTime LastActivity { get; set; }
    }
}
