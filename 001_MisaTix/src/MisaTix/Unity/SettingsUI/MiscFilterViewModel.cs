/*
 * Mirrors a MiscFilter settings object in a settings panel. Four relationship sub-filters each get
 * their own part of the data, and ten on/off switches each map to one boolean in it. Data reaches
 * the switches only in BindData, through Set. After that, each switch's onChange list holds a
 * callback that copies the switch value back into its field, so the data follows the user.
 * UnBindData detaches those callbacks before unbinding the sub-filters, and RemoveDelegates skips
 * any callback that was never created.
 */
using MisaTix.Library.Client.Settings;
using MisaTix.Unity.UI;

namespace MisaTix.Unity.SettingsUI
{
    /// <summary>
    /// Every public field is dereferenced without a null check, so each one must be assigned before
    /// binding. A missing one throws NullReferenceException in the first method that touches it.
    /// </summary>
    public class MiscFilterViewModel : DataBindingBase<MiscFilter>
    {
        /// <summary>
        /// These sub-view models own their own four switches each; this class only hands them data
        /// and later unbinds them.
        /// </summary>
        public RelationshipFilterViewModel arrivalsFilter;
        public RelationshipFilterViewModel departuresFilter;
        public RelationshipFilterViewModel gainsFilter;
        public RelationshipFilterViewModel nonCombatFilter;
        public UISwitchControl allAuctionsSwitch;
        public UISwitchControl attackStatusSwitch;
        public UISwitchControl courseStatusSwitch;
        public UISwitchControl followStatusSwitch;
        public UISwitchControl friendsOnlineStatusSwitch;
        public UISwitchControl locationStatusSwitch;
        public UISwitchControl movementStatusSwitch;
        public UISwitchControl myAuctionsSwitch;
        public UISwitchControl pvpStatusSwitch;
        public UISwitchControl debugSwitch;

        protected override void BindData()
        {
            // The sub-filters receive the nested RelationFilter objects rather than this
            // MiscFilter, so their switches read and write those nested objects.
            arrivalsFilter.Bind(mData.Arrivals);
            departuresFilter.Bind(mData.Departures);
            gainsFilter.Bind(mData.Gains);
            nonCombatFilter.Bind(mData.NonCombat);
            // Set loads each switch from the stored boolean; the other direction runs only through
            // the callbacks created in AddDelegates.
            friendsOnlineStatusSwitch.Set(mData.FriendOnlineStatus);
            courseStatusSwitch.Set(mData.CourseStatus);
            movementStatusSwitch.Set(mData.MovementStatus);
            locationStatusSwitch.Set(mData.LocationStatus);
            followStatusSwitch.Set(mData.FollowStatus);
            attackStatusSwitch.Set(mData.AttackStatus);
            pvpStatusSwitch.Set(mData.PvPStatus);
            myAuctionsSwitch.Set(mData.MyAuctions);
            allAuctionsSwitch.Set(mData.AllAuctions);
            debugSwitch.Set(mData.Debug);
        }

        protected override void UnBindData()
        {
            // Removes this panel's ten switch callbacks first, then has each sub-filter drop its
            // own binding.
            RemoveDelegates();
            arrivalsFilter.UnBind();
            departuresFilter.UnBind();
            gainsFilter.UnBind();
            nonCombatFilter.UnBind();
        }

        /// <summary>
        /// Each callback is kept in a field because EventDelegate.Remove must be given the delegate
        /// that was added. An anonymous delegate written out again would be a different instance
        /// and would not match.
        /// </summary>
        EventDelegate.Callback _friendsOnlineStatusCallback;
        EventDelegate.Callback _courseStatusCallback;
        EventDelegate.Callback _movementStatusCallback;
        EventDelegate.Callback _locationStatusCallback;
        EventDelegate.Callback _followStatusCallback;
        EventDelegate.Callback _attackStatusCallback;
        EventDelegate.Callback _pvpStatusCallback;
        EventDelegate.Callback _myAuctionsCallback;
        EventDelegate.Callback _allAuctionsCallback;
        EventDelegate.Callback _debugCallback;

        protected override void AddDelegates()
        {
            // Each closure reads its switch's value when onChange fires and writes it to whatever
            // mData holds at that moment, since it captures this rather than the data object.
            _friendsOnlineStatusCallback = delegate { mData.FriendOnlineStatus = friendsOnlineStatusSwitch.value; };
            _courseStatusCallback = delegate { mData.CourseStatus = courseStatusSwitch.value; };
            _movementStatusCallback = delegate { mData.MovementStatus = movementStatusSwitch.value; };
            _locationStatusCallback = delegate { mData.LocationStatus = locationStatusSwitch.value; };
            _followStatusCallback = delegate { mData.FollowStatus = followStatusSwitch.value; };
            _attackStatusCallback = delegate { mData.AttackStatus = attackStatusSwitch.value; };
            _pvpStatusCallback = delegate { mData.PvPStatus = pvpStatusSwitch.value; };
            _myAuctionsCallback = delegate { mData.MyAuctions = myAuctionsSwitch.value; };
            _allAuctionsCallback = delegate { mData.AllAuctions = allAuctionsSwitch.value; };
            _debugCallback = delegate { mData.Debug = debugSwitch.value; };

            // Each call creates new delegates and overwrites the stored ones. A second call
            // therefore needs RemoveDelegates before it, or the earlier callbacks stay attached
            // with no field left to remove them by.
            EventDelegate.Add(friendsOnlineStatusSwitch.onChange, _friendsOnlineStatusCallback);
            EventDelegate.Add(courseStatusSwitch.onChange, _courseStatusCallback);
            EventDelegate.Add(movementStatusSwitch.onChange, _movementStatusCallback);
            EventDelegate.Add(locationStatusSwitch.onChange, _locationStatusCallback);
            EventDelegate.Add(followStatusSwitch.onChange, _followStatusCallback);
            EventDelegate.Add(attackStatusSwitch.onChange, _attackStatusCallback);
            EventDelegate.Add(pvpStatusSwitch.onChange, _pvpStatusCallback);
            EventDelegate.Add(myAuctionsSwitch.onChange, _myAuctionsCallback);
            EventDelegate.Add(allAuctionsSwitch.onChange, _allAuctionsCallback);
            EventDelegate.Add(debugSwitch.onChange, _debugCallback);
        }

        protected override void RemoveDelegates()
        {
            // The null checks let this run before AddDelegates or twice in a row; callbacks that
            // were never created are skipped.
            if (_friendsOnlineStatusCallback != null)
                EventDelegate.Remove(friendsOnlineStatusSwitch.onChange, _friendsOnlineStatusCallback);
            if (_courseStatusCallback != null)
                EventDelegate.Remove(courseStatusSwitch.onChange, _courseStatusCallback);
            if (_movementStatusCallback != null)
                EventDelegate.Remove(movementStatusSwitch.onChange, _movementStatusCallback);
            if (_locationStatusCallback != null)
                EventDelegate.Remove(locationStatusSwitch.onChange, _locationStatusCallback);
            if (_followStatusCallback != null)
                EventDelegate.Remove(followStatusSwitch.onChange, _followStatusCallback);
            if (_attackStatusCallback != null)
                EventDelegate.Remove(attackStatusSwitch.onChange, _attackStatusCallback);
            if (_pvpStatusCallback != null)
                EventDelegate.Remove(pvpStatusSwitch.onChange, _pvpStatusCallback);
            if (_myAuctionsCallback != null)
                EventDelegate.Remove(myAuctionsSwitch.onChange, _myAuctionsCallback);
            if (_allAuctionsCallback != null)
                EventDelegate.Remove(allAuctionsSwitch.onChange, _allAuctionsCallback);
            if (_debugCallback != null)
                EventDelegate.Remove(debugSwitch.onChange, _debugCallback);

            // Clearing the fields marks every callback as detached, so a repeat call removes
            // nothing.
            _friendsOnlineStatusCallback = null;
            _courseStatusCallback = null;
            _movementStatusCallback = null;
            _locationStatusCallback = null;
            _followStatusCallback = null;
            _attackStatusCallback = null;
            _pvpStatusCallback = null;
            _myAuctionsCallback = null;
            _allAuctionsCallback = null;
            _debugCallback = null;
        }
    }
}
