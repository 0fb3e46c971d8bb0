/*
 * Holds chat and social preferences: a GameEventsFilter for each of seven chat windows, switches
 * for profanity filtering and for rejecting invites and trades, two font sizes, and friend and
 * ignore name lists. The constructor fills everything in through Default, which can also be called
 * later to restore the defaults. IsFriend checks a name against the friend list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MisaTix.Library.Client.Settings
{
    public class SocialSettings
    {
        public SocialSettings()
        {
            Default();
        }

        public GameEventsFilter UniverseChat { get; set; } = new GameEventsFilter();
        public GameEventsFilter ServerChat { get; set; } = new GameEventsFilter();
        public GameEventsFilter SectorChat { get; set; } = new GameEventsFilter();
        public GameEventsFilter CorpChat { get; set; } = new GameEventsFilter();
        public GameEventsFilter AllianceChat { get; set; } = new GameEventsFilter();
        public GameEventsFilter MarketChat { get; set; } = new GameEventsFilter();
        public GameEventsFilter EventsChat { get; set; } = new GameEventsFilter();
        public bool FilterProfanity { get; set; }
        public bool RejectInvites { get; set; }
        public bool RejectTrades { get; set; }
        public int chatFontSize { get; set; }
        public int eventLogFontSize { get; set; }
        public List<StringFilter> FriendList { get; set; } = new List<StringFilter>();
        public List<StringFilter> IgnoreList { get; set; } = new List<StringFilter>();

        public bool IsFriend(string name)
        {
            // The comparison is ordinal and ignores case, so "Bob" and "BOB" count as the same
            // friend; an empty list gives false.
            return FriendList.Any(f => string.Equals(f.Value, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Each chat window shows its own channel; the events window shows everything but chat.
        /// </summary>
        internal void Default()
        {
            // EventsChat is left out of this loop because it is reset to true below instead of
            // false.
            foreach (GameEventsFilter f in new[] { UniverseChat, ServerChat, SectorChat, CorpChat, AllianceChat, MarketChat })
            {
                f.Reset(false);
            }
            UniverseChat.Chat.Universe = true;
            ServerChat.Chat.Server = true;
            SectorChat.Chat.Sector = true;
            CorpChat.Chat.Corp = true;
            AllianceChat.Chat.Alliance = true;
            MarketChat.Chat.Market = true;
            MarketChat.Chat.MarketEvent = true;
            EventsChat.Reset(true);
            // The full reset above also turned on every chat channel, so the channels are switched
            // off again here and only Event and Alert are turned back on.
            EventsChat.Chat.Reset(false);
            EventsChat.Chat.Event = true;
            EventsChat.Chat.Alert = true;
            FilterProfanity = true;
            RejectInvites = false;
            RejectTrades = false;
            chatFontSize = 20;
            eventLogFontSize = 20;
            // The lists are cleared rather than replaced, so the existing list objects stay in
            // use.
            FriendList.Clear();
            IgnoreList.Clear();
        }
    }
}
