/*
 * Keeps a MiscFilter settings object and its editing controls in step. Four child
 * RelationshipFilterViewModel instances are bound to the Arrivals, Departures, Gains and NonCombat
 * sub-filters, and ten switches mirror boolean flags on the filter itself. BindData pushes model
 * values into the controls. AddDelegates installs onChange callbacks that copy each switch's value
 * back into mData. UnBindData first removes those callbacks and then unbinds the children. The
 * callbacks read mData when they fire, so they write into whatever object is bound at that moment.
 */
using UnityEngine;
using MisaTix.Unity.UI;
using MisaTix.Unity;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
	public class MiscFilterViewModel : DataBindingBase<MiscFilter>
	{
		#region Relationship Filter View Objects
		/// <summary>
		/// Each child owns the switches for one relationship sub-filter; this class only hands it
		/// the matching sub-object of mData.
		/// </summary>
		public RelationshipFilterViewModel arrivalsFilter;
		public RelationshipFilterViewModel departuresFilter;
		public RelationshipFilterViewModel gainsFilter;
		public RelationshipFilterViewModel nonCombatFilter;
		#endregion
		
		#region Bool Filter View Objects
		/// <summary>
		/// Switches for flags stored directly on MiscFilter; each is paired with one callback field
		/// below and one property of mData.
		/// </summary>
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
		#endregion
		
		#region EventDelegate.Callback Variables
		/// <summary>
		/// The added delegates are kept so RemoveDelegates can pass EventDelegate.Remove the same
		/// instances, and a null field marks a callback that is not currently installed.
		/// </summary>
		private EventDelegate.Callback _friendsOnlineStatusCallback;
		private EventDelegate.Callback _courseStatusCallback;
		private EventDelegate.Callback _movementStatusCallback;
		private EventDelegate.Callback _locationStatusCallback;
		private EventDelegate.Callback _followStatusCallback;
		private EventDelegate.Callback _attackStatusCallback;
		private EventDelegate.Callback _pvpStatusCallback;
		private EventDelegate.Callback _myAuctionsCallback;
		private EventDelegate.Callback _allAuctionsCallback;
		private EventDelegate.Callback _debugCallback;
		#endregion
		
		#region Overrides
		/// <summary>
		/// Copies the model into the view only, using Set for the switches; no value flows back
		/// here. mData must be non-null, since every line dereferences it.
		/// </summary>
		protected override void BindData()
		{
			arrivalsFilter.Bind(mData.Arrivals);
			departuresFilter.Bind(mData.Departures);
			gainsFilter.Bind(mData.Gains);
			nonCombatFilter.Bind(mData.NonCombat);
			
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
		
		/// <summary>
		/// Callbacks come off first, so from this point no switch change writes into mData while
		/// the children are unbound.
		/// </summary>
		protected override void UnBindData()
		{
			RemoveDelegates();
			
			arrivalsFilter.UnBind();
			departuresFilter.UnBind();
			gainsFilter.UnBind();
			nonCombatFilter.UnBind();
		}
		
		/// <summary>
		/// Creates the ten write-back callbacks and registers each on its switch's onChange list;
		/// for example, turning debugSwitch off sets mData.Debug to false. Each call should be
		/// paired with RemoveDelegates, because a second call overwrites the stored fields that
		/// removal relies on.
		/// </summary>
		protected override void AddDelegates()
		{
			_friendsOnlineStatusCallback = () => { mData.FriendOnlineStatus = friendsOnlineStatusSwitch.value; };
			_courseStatusCallback = () => { mData.CourseStatus = courseStatusSwitch.value; };
			_movementStatusCallback = () => { mData.MovementStatus = movementStatusSwitch.value; };
			_locationStatusCallback = () => { mData.LocationStatus = locationStatusSwitch.value; };
			_followStatusCallback = () => { mData.FollowStatus = followStatusSwitch.value; };
			_attackStatusCallback = () => { mData.AttackStatus = attackStatusSwitch.value; };
			_pvpStatusCallback = () => { mData.PvPStatus = pvpStatusSwitch.value; };
			_myAuctionsCallback = () => { mData.MyAuctions = myAuctionsSwitch.value; };
			_allAuctionsCallback = () => { mData.AllAuctions = allAuctionsSwitch.value; };
			_debugCallback = () => { mData.Debug = debugSwitch.value; };
			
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
		
		/// <summary>
		/// Each Remove is guarded by its field, so calling this before AddDelegates, or a second
		/// time, skips that switch.
		/// </summary>
		protected override void RemoveDelegates()
		{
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
			
			// Clearing the fields is what makes a repeated call skip every Remove.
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
		#endregion
	}
}
