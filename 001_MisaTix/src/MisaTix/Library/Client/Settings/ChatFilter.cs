/*
 * Ten on-off switches, one per chat channel or message kind, all turned on at construction. Reset
 * sets every switch to the same value, so a new channel needs adding there as well.
 */
namespace MisaTix.Library.Client.Settings
{
    public class ChatFilter
    {
        public ChatFilter()
        {
            Reset(true);
        }

        public bool Universe { get; set; }
        public bool Server { get; set; }
        public bool Sector { get; set; }
        public bool Corp { get; set; }
        public bool Alliance { get; set; }
        public bool Market { get; set; }
        public bool MarketEvent { get; set; }
        public bool Private { get; set; }
        public bool Event { get; set; }
        public bool Alert { get; set; }

        internal void Reset(bool value)
        {
            Universe = Server = Sector = Corp = Alliance = Market = MarketEvent = Private = Event = Alert = value;
        }
    }
}
