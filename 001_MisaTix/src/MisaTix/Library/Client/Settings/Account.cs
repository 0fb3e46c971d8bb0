using System.Collections.Generic;

namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// A remembered login and its characters on each server. Password is empty when not saved.
    /// </summary>
    public class Account
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public bool Hardcore { get; set; }
        public List<Character> Characters { get; set; } = new List<Character>();
    }
}
