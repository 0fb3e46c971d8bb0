namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// One account's settings: chat windows, entity columns and the event log filter.
    /// </summary>
    public class AccountSettings
    {
        public AccountSettings()
        {
            Default();
        }

        public SocialSettings Social { get; set; } = new SocialSettings();
        public EntityListSettings EntityList { get; set; } = new EntityListSettings();
        public GameEventsFilter EventLog { get; set; } = new GameEventsFilter();

        /// <summary>
        /// Resets everything in place, so views bound to these objects stay bound.
        /// </summary>
        public void Default()
        {
            Social.Default();
            EntityList.Default();
            EventLog.Reset(true);
        }
    }
}
