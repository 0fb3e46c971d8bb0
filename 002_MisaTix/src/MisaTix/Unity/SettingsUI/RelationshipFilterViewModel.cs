/*
 * Binds one RelationFilter to four switches for self, friend, enemy and neutral. BindData sets
 * each switch from the model, and callbacks added in AddDelegates copy a switch's new value back
 * into the matching property of mData. UnBindData only removes those callbacks.
 */
using UnityEngine;
using MisaTix.Unity.UI;
using MisaTix.Unity;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
	/// <summary>
	/// Unity requires a UIWidget on the same GameObject as this component.
	/// </summary>
	[RequireComponent(typeof(UIWidget))]
	public class RelationshipFilterViewModel : DataBindingBase<RelationFilter>
	{
		public UILabel filterName;
		public UITable optionsRoot;
		public UISwitchControl mSwitchPrefab;

		/// <summary>
		/// Hidden from the inspector; these four switches are assigned outside this class, and
		/// BindData and AddDelegates use them without null checks.
		/// </summary>
		[HideInInspector]
		public UISwitchControl selfSwitch;
		[HideInInspector]
		public UISwitchControl friendSwitch;
		[HideInInspector]
		public UISwitchControl enemySwitch;
		[HideInInspector]
		public UISwitchControl neutralSwitch;
		
		private EventDelegate.Callback _selfCallback;
		private EventDelegate.Callback _friendCallback;
		private EventDelegate.Callback _enemyCallback;
		private EventDelegate.Callback _neutralCallback;
		
		public int contentPadding = 5;
		
		protected override void BindData()
		{
			// With no model bound, the switches keep whatever state they already show.
			if (mData != null)
			{		
				selfSwitch.Set(mData.Self);
				friendSwitch.Set(mData.Friend);
				enemySwitch.Set(mData.Enemy);
				neutralSwitch.Set(mData.Neutral);
			}
		}
		
		protected override void UnBindData()
		{
			RemoveDelegates();
		}
		
		protected override void AddDelegates()
		{
			_selfCallback = () => { mData.Self = selfSwitch.value; };
			_friendCallback = () => { mData.Friend = friendSwitch.value; };
			_enemyCallback = () => { mData.Enemy = enemySwitch.value; };
			_neutralCallback = () => { mData.Neutral = neutralSwitch.value; };
			
			EventDelegate.Add(selfSwitch.onChange, _selfCallback);
			EventDelegate.Add(friendSwitch.onChange, _friendCallback);
			EventDelegate.Add(enemySwitch.onChange, _enemyCallback);
			EventDelegate.Add(neutralSwitch.onChange, _neutralCallback);
		}
		
		/// <summary>
		/// Guards let this run before AddDelegates or twice; the fields are cleared so a later call
		/// removes nothing.
		/// </summary>
		protected override void RemoveDelegates()
		{
			if (_selfCallback != null)
				EventDelegate.Remove(selfSwitch.onChange, _selfCallback);
			if (_friendCallback != null)
				EventDelegate.Remove(friendSwitch.onChange, _friendCallback);
			if (_enemyCallback != null)
				EventDelegate.Remove(enemySwitch.onChange, _enemyCallback);
			if (_neutralCallback != null)
				EventDelegate.Remove(neutralSwitch.onChange, _neutralCallback);
			
			_selfCallback = null;
			_friendCallback = null;
			_enemyCallback = null;
			_neutralCallback = null;
		}
	}
}
