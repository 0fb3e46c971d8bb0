namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// Whether a kind of unit is listed in an entity column, and where it sorts.
    /// </summary>
    public class SortedToggleFilter
    {
        public bool Value { get; set; }
        public int SortOrder { get; set; }
    }
}
