namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// One name in the friend or ignore list.
    /// </summary>
    public class StringFilter
    {
        public string Value { get; set; }
    }
}
