/*
 * Binds one RelationFilter to four switches for self, friend, enemy and neutral. BindData loads
 * the switches from the data, and AddDelegates attaches onChange callbacks that copy each switch
 * back into its field. UnBindData only removes those callbacks and leaves the switch states as
 * they are.
 */
using UnityEngine;
using MisaTix.Library.Client.Settings;
using MisaTix.Unity;
using MisaTix.Unity.UI;

namespace MisaTix.Unity.SettingsUI
{
	/// <summary>
	/// RequireComponent makes Unity add a UIWidget when this component is added in the editor.
	/// </summary>
	[RequireComponent(typeof(UIWidget))]
	public class RelationshipFilterViewModel : DataBindingBase<RelationFilter>
	{
		public UILabel filterName;
		public UITable optionsRoot;
		public UISwitchControl mSwitchPrefab;
		/// <summary>
		/// These are hidden from the inspector yet dereferenced without checks in BindData,
		/// AddDelegates and RemoveDelegates, so they must hold switches before those run.
		/// </summary>
		[HideInInspector]public UISwitchControl selfSwitch;
		[HideInInspector]public UISwitchControl friendSwitch;
		[HideInInspector]public UISwitchControl enemySwitch;
		[HideInInspector]public UISwitchControl neutralSwitch;
		public int contentPadding = 5;

		#region DataBindingBase<RelationFilter> Implementation

		protected override void BindData()
		{
			// With no data bound, the switches keep whatever they showed before.
			if (mData == null)
				return;

			//load switch values
			selfSwitch.Set(mData.Self);
			friendSwitch.Set(mData.Friend);
			enemySwitch.Set(mData.Enemy);
			neutralSwitch.Set(mData.Neutral);
		}
		protected override void UnBindData()
		{
			RemoveDelegates();
		}

		/// <summary>
		/// Stored so RemoveDelegates can pass the delegates that were added; null means not
		/// attached.
		/// </summary>
		EventDelegate.Callback _selfCallback, _friendCallback, _enemyCallback, _neutralCallback;
		protected override void AddDelegates()
		{
			//set delegates for switchviewmodels
			_selfCallback = delegate {
				mData.Self = selfSwitch.value;
			};
			_friendCallback = delegate {
				mData.Friend = friendSwitch.value;
			};
			_enemyCallback = delegate {
				mData.Enemy = enemySwitch.value;
			};
			_neutralCallback = delegate {
				mData.Neutral = neutralSwitch.value;
			};
			EventDelegate.Add(selfSwitch.onChange, _selfCallback);
			EventDelegate.Add(friendSwitch.onChange, _friendCallback);
			EventDelegate.Add(enemySwitch.onChange, _enemyCallback);
			EventDelegate.Add(neutralSwitch.onChange, _neutralCallback);
		}
		protected override void RemoveDelegates()
		{
			//remove switcheviewmodel delegates
			if (_selfCallback != null)
				EventDelegate.Remove (selfSwitch.onChange, _selfCallback);
			if (_friendCallback != null)
				EventDelegate.Remove (friendSwitch.onChange, _friendCallback);
			if (_enemyCallback != null)
				EventDelegate.Remove (enemySwitch.onChange, _enemyCallback);
			if (_neutralCallback != null)
				EventDelegate.Remove (neutralSwitch.onChange, _neutralCallback);

			// Nulling the fields makes a repeat call skip every Remove.
			_selfCallback = null;
			_friendCallback = null;
			_enemyCallback = null;
			_neutralCallback = null;
		}

		#endregion
	}
}
