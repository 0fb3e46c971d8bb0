namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// Which events a chat window or the event log shows; see GameEventArgs.IsVisible.
    /// </summary>
    public class GameEventsFilter
    {
        public ChatFilter Chat { get; set; } = new ChatFilter();
        public CombatFilter Combat { get; set; } = new CombatFilter();
        public MiscFilter Misc { get; set; } = new MiscFilter();

        internal void Reset(bool value)
        {
            Chat.Reset(value);
            Combat.Reset(value);
            Misc.Reset(value);
        }
    }
}
