/*
 * Mirrors seven entity-list settings, four column enable flags and three behaviour flags, onto
 * switches and writes user changes back. BindData sets each switch from mData through Set.
 * AddDelegates builds one callback per switch that copies the switch value into the matching
 * field, and registers it on that switch's onChange. RemoveDelegates detaches the callbacks and
 * clears the fields, and UnBindData does nothing beyond that.
 */
using System.Collections.Generic;
using UnityEngine;
using MisaTix.Unity;
using MisaTix.Unity.UI;

using MisaTix.Library;
using MisaTix.Library.Client.Settings;
using MisaTix.Library.Client;

namespace MisaTix.Unity.SettingsUI
{
    public class EntityListSettingsViewModel : DataBindingBase<EntityListSettings>
    {
		public UISwitchControl	tapToRepair;
		public UISwitchControl	tapToAttack;
    	public UISwitchControl	hideOnMapScroll;
    	public UISwitchControl	enableColumnA;
    	public UISwitchControl	enableColumnB;
    	public UISwitchControl	enableColumnC;
    	public UISwitchControl	enableColumnD;

    	/// <summary>
    	/// Stored so that removal passes the same instance that was added; null means no callback
    	/// is currently registered for that switch.
    	/// </summary>
    	EventDelegate.Callback _enableColumnACallback;
    	EventDelegate.Callback _enableColumnBCallback;
    	EventDelegate.Callback _enableColumnCCallback;
    	EventDelegate.Callback _enableColumnDCallback;
    	EventDelegate.Callback _hideOnMapScrollCallback;
    	EventDelegate.Callback _tapToAttackCallback;
    	EventDelegate.Callback _tapToRepairCallback;

		/// <summary>
		/// The column flags live on the ColumnA to ColumnD sub-objects, so mData and each of those
		/// must be non-null here.
		/// </summary>
		protected override void  BindData()
		{
			enableColumnA.Set(mData.ColumnA.Enabled);
			enableColumnB.Set(mData.ColumnB.Enabled);
			enableColumnC.Set(mData.ColumnC.Enabled);
			enableColumnD.Set(mData.ColumnD.Enabled);
			hideOnMapScroll.Set(mData.HideOnMapScroll);
			tapToAttack.Set(mData.TapToAttack);
			tapToRepair.Set(mData.TapToRepair);
		}

		/// <summary>
		/// Unbinding only detaches the callbacks; the switches keep their last values.
		/// </summary>
		protected override void  UnBindData()
		{
			RemoveDelegates();
		}

		protected override void  AddDelegates()
		{
			// The callbacks resolve mData and its column at call time, so binding new data is
			// picked up without rebuilding them.
			_enableColumnACallback = () =>
			{
				mData.ColumnA.Enabled = enableColumnA.value;
			};

			_enableColumnBCallback = () =>
			{
				mData.ColumnB.Enabled = enableColumnB.value;
			};

			_enableColumnCCallback = () =>
			{
				mData.ColumnC.Enabled = enableColumnC.value;
			};

			_enableColumnDCallback = () =>
			{
				mData.ColumnD.Enabled = enableColumnD.value;
			};

			_hideOnMapScrollCallback = () =>
			{
				mData.HideOnMapScroll = hideOnMapScroll.value;
			};

			_tapToAttackCallback = () =>
			{
				mData.TapToAttack = tapToAttack.value;
			};

			_tapToRepairCallback = () =>
			{
				mData.TapToRepair = tapToRepair.value;
			};


			EventDelegate.Add(enableColumnA.onChange, _enableColumnACallback);
			EventDelegate.Add(enableColumnB.onChange, _enableColumnBCallback);
			EventDelegate.Add(enableColumnC.onChange, _enableColumnCCallback);
			EventDelegate.Add(enableColumnD.onChange, _enableColumnDCallback);
			EventDelegate.Add(hideOnMapScroll.onChange, _hideOnMapScrollCallback);
			EventDelegate.Add(tapToAttack.onChange, _tapToAttackCallback);
			EventDelegate.Add(tapToRepair.onChange, _tapToRepairCallback);
		}
		protected override void  RemoveDelegates()
		{
			if (_enableColumnACallback != null)
				EventDelegate.Remove(enableColumnA.onChange, _enableColumnACallback);

			if (_enableColumnBCallback != null)
				EventDelegate.Remove(enableColumnB.onChange, _enableColumnBCallback);

			if (_enableColumnCCallback != null)
				EventDelegate.Remove(enableColumnC.onChange, _enableColumnCCallback);

			if (_enableColumnDCallback != null)
				EventDelegate.Remove(enableColumnD.onChange, _enableColumnDCallback);

			if (_hideOnMapScrollCallback != null)
				EventDelegate.Remove(hideOnMapScroll.onChange, _hideOnMapScrollCallback);

			if (_tapToAttackCallback != null)
				EventDelegate.Remove(tapToAttack.onChange, _tapToAttackCallback);

			if (_tapToRepairCallback != null)
				EventDelegate.Remove(tapToRepair.onChange, _tapToRepairCallback);

			// Clearing the fields makes a second RemoveDelegates call skip every Remove, and lets
			// the null checks tell whether callbacks are currently registered.
			_enableColumnACallback = null;
			_enableColumnBCallback = null;
			_enableColumnCCallback = null;
			_enableColumnDCallback = null;
			_hideOnMapScrollCallback = null;
			_tapToAttackCallback = null;
			_tapToRepairCallback = null;
		}


	}
}
