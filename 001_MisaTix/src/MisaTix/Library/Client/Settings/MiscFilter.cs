/*
 * Switches for auction, status and friend messages plus four relation filters, all set together by
 * Reset. The constructor calls Reset(true), so a new filter starts with every status switch and
 * relation filter on.
 */
namespace MisaTix.Library.Client.Settings
{
    public class MiscFilter
    {
        public MiscFilter()
        {
            Reset(true);
        }

        public bool AllAuctions { get; set; }
        public bool MyAuctions { get; set; }
        public bool AttackStatus { get; set; }
        public bool CourseStatus { get; set; }
        public bool FollowStatus { get; set; }
        public bool LocationStatus { get; set; }
        public bool MovementStatus { get; set; }
        public bool PvPStatus { get; set; }
        public bool FriendOnlineStatus { get; set; }
        public bool Debug { get; set; }
        public RelationFilter Arrivals { get; set; } = new RelationFilter();
        public RelationFilter Departures { get; set; } = new RelationFilter();
        public RelationFilter Gains { get; set; } = new RelationFilter();
        public RelationFilter NonCombat { get; set; } = new RelationFilter();

        /// <summary>
        /// Debug stays off either way.
        /// </summary>
        internal void Reset(bool value)
        {
            // Every boolean except Debug takes the value; a new switch has to be added to this
            // chain.
            AllAuctions = MyAuctions = AttackStatus = CourseStatus = FollowStatus = LocationStatus = MovementStatus = PvPStatus = FriendOnlineStatus = value;
            Debug = false;
            // The four relation filters get the same value as the booleans, so one call turns the
            // whole filter on or off.
            foreach (RelationFilter f in new[] { Arrivals, Departures, Gains, NonCombat })
            {
                f.Reset(value);
            }
        }
    }
}
