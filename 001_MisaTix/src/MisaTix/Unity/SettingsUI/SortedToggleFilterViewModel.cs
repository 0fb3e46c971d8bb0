/*
 * Binds one SortedToggleFilter to a single visibility switch. BindData loads the switch from
 * Value, an onChange callback writes it back, and sortOrder reads and writes SortOrder directly.
 */
using UnityEngine;

using MisaTix.Library;
using MisaTix.Library.Client.Settings;
using MisaTix.Unity.UI;

namespace MisaTix.Unity.SettingsUI
{
	public class SortedToggleFilterViewModel : DataBindingBase<SortedToggleFilter>
	{
		public UISwitchControl visibilitySwitch;

		/// <summary>
		/// Neither accessor is guarded: with mData null, both throw NullReferenceException, so data
		/// must be bound first.
		/// </summary>
		public virtual int sortOrder
		{
			get {
				return mData.SortOrder;
			}

			set
			{
				mData.SortOrder = value;
			}
		}

		#region DataBindingBase<SortedToggleFilter> Implementation

		protected override void BindData()
		{
			if (mData == null)
				return;
			
			//load switch values
			visibilitySwitch.Set(mData.Value);
		}
		protected override void UnBindData()
		{
			RemoveDelegates();
		}

		EventDelegate.Callback _visibilityCallback;
		protected override void AddDelegates()
		{
			//set delegates for switchviewmodels
			_visibilityCallback = delegate {
				mData.Value = visibilitySwitch.value;
			};
			EventDelegate.Add(visibilitySwitch.onChange, _visibilityCallback);
		}
		protected override void RemoveDelegates()
		{
			//remove switcheviewmodel delegates
			if(_visibilityCallback != null)
				EventDelegate.Remove(visibilitySwitch.onChange, _visibilityCallback);
			// Cleared so that a repeated call removes nothing.
			_visibilityCallback = null;
		}

		#endregion
	}
}
