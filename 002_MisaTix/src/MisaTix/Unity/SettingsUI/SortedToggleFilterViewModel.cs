/*
 * Binds one SortedToggleFilter to a single visibility switch. Value is copied into the switch on
 * bind and back into the model on each switch change, and the filter's sort order is exposed as a
 * property.
 */
using UnityEngine;
using MisaTix.Unity.UI;
using MisaTix.Unity;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
	public class SortedToggleFilterViewModel : DataBindingBase<SortedToggleFilter>
	{
		#region control objects
		public UISwitchControl visibilitySwitch;
		#endregion
		
		// EventDelegate.Callbacks
		private EventDelegate.Callback _visibilityCallback;
				
		#region properties
		/// <summary>
		/// Reads and writes mData.SortOrder directly with no local copy, so mData must be bound
		/// before it is used.
		/// </summary>
		public virtual int sortOrder
		{ 
			get { return mData.SortOrder; } 
			set { mData.SortOrder = value; }
		}
		#endregion
		
		#region base overrides
		protected override void BindData()
		{
			if (mData != null)
			{
				visibilitySwitch.Set(mData.Value);
			}
		}
		
		protected override void UnBindData()
		{
			RemoveDelegates();
		}

		protected override void AddDelegates ()
		{
			_visibilityCallback = () => { mData.Value = visibilitySwitch.value; };
			EventDelegate.Add(visibilitySwitch.onChange, _visibilityCallback);
		}

		/// <summary>
		/// Clearing the field makes a repeated call skip the Remove.
		/// </summary>
		protected override void RemoveDelegates ()
		{
			if (_visibilityCallback != null)
				EventDelegate.Remove(visibilitySwitch.onChange, _visibilityCallback);
			_visibilityCallback = null;
		}
		#endregion
	}
}
