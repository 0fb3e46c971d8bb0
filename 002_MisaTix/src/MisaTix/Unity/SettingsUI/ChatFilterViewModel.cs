/*
 * Keeps the ten channel flags of a ChatFilter in step with ten on/off switches, in both
 * directions. BindData copies each flag from the bound data into its switch. AddDelegates hooks
 * one callback per switch that writes the switch value back into the matching flag whenever the
 * switch changes. The callbacks are kept in fields so that RemoveDelegates, which UnBindData
 * calls, can detach exactly the instances that were added.
 */
using System.Collections.Generic;
using UnityEngine;
using MisaTix.Unity;
using MisaTix.Unity.UI;

using MisaTix.Library;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
	public class ChatFilterViewModel : DataBindingBase<ChatFilter>
	{
		/// <summary>
		/// Scene-assigned switches, one per ChatFilter flag of the same name; a null one makes
		/// BindData and both delegate methods throw.
		/// </summary>
		public UISwitchControl	alertSwitch;
		public UISwitchControl	allianceSwitch;
		public UISwitchControl	corpSwitch;
		public UISwitchControl	eventSwitch;
		public UISwitchControl	marketSwitch;
		public UISwitchControl	marketEventSwitch;
		public UISwitchControl	privateSwitch;
		public UISwitchControl	sectorSwitch;
		public UISwitchControl	serverSwitch;
		public UISwitchControl	universeSwitch;

		/// <summary>
		/// Held so RemoveDelegates can pass EventDelegate.Remove the same delegate instance that
		/// was added; a fresh lambda there would not match the registered one.
		/// </summary>
		EventDelegate.Callback	_serverCallback;
		EventDelegate.Callback	_corpCallback;
		EventDelegate.Callback	_sectorCallback;
		EventDelegate.Callback	_privateCallback;
		EventDelegate.Callback	_allianceCallback;
		EventDelegate.Callback	_eventCallback;
		EventDelegate.Callback	_alertCallback;
		EventDelegate.Callback	_marketCallback;
		EventDelegate.Callback	_marketEventCallback;
		EventDelegate.Callback	_universeCallback;

		/// <summary>
		/// Pushes data into the controls only and adds no listeners; changes flow back to mData
		/// solely through the callbacks built in AddDelegates.
		/// </summary>
		protected override void BindData()
		{
			serverSwitch.value 		= mData.Server;
			corpSwitch.value 		= mData.Corp;
			sectorSwitch.value 		= mData.Sector;
			privateSwitch.value 	= mData.Private;
			allianceSwitch.value 	= mData.Alliance;
			eventSwitch.value 		= mData.Event;
			alertSwitch.value 		= mData.Alert;
			marketSwitch.value 		= mData.Market;
			marketEventSwitch.value = mData.MarketEvent;
			universeSwitch.value 	= mData.Universe;
		}

		protected override void UnBindData()
		{
			RemoveDelegates();
		}

		protected override void AddDelegates()
		{
			// Each lambda reads mData when the switch fires, not when the lambda is created, so it
			// writes into whatever filter is bound at that moment.
			_serverCallback = () =>
			{
				mData.Server = serverSwitch.value;
			};

			_corpCallback = () =>
			{
				mData.Corp = corpSwitch.value;
			};

			_sectorCallback = () =>
			{
				mData.Sector = sectorSwitch.value;
			};

			_privateCallback = () =>
			{
				mData.Private = privateSwitch.value;
			};

			_allianceCallback = () =>
			{
				mData.Alliance = allianceSwitch.value;
			};

			_eventCallback = () =>
			{
				mData.Event = eventSwitch.value;
			};

			_alertCallback = () =>
			{
				mData.Alert = alertSwitch.value;
			};

			_marketCallback = () =>
			{
				mData.Market = marketSwitch.value;
			};

			_marketEventCallback = () =>
			{
				mData.MarketEvent = marketEventSwitch.value;
			};

			_universeCallback = () =>
			{
				mData.Universe = universeSwitch.value;
			};


			// Registration comes after every callback has been built, so each Add receives a
			// non-null delegate.
			EventDelegate.Add(serverSwitch.onChange, _serverCallback);
			EventDelegate.Add(corpSwitch.onChange, _corpCallback);
			EventDelegate.Add(sectorSwitch.onChange, _sectorCallback);
			EventDelegate.Add(privateSwitch.onChange, _privateCallback);
			EventDelegate.Add(allianceSwitch.onChange, _allianceCallback);
			EventDelegate.Add(eventSwitch.onChange, _eventCallback);
			EventDelegate.Add(alertSwitch.onChange, _alertCallback);
			EventDelegate.Add(marketSwitch.onChange, _marketCallback);
			EventDelegate.Add(marketEventSwitch.onChange, _marketEventCallback);
			EventDelegate.Add(universeSwitch.onChange, _universeCallback);
		}

		protected override void RemoveDelegates()
		{
			// The null check skips a switch whose callback was never created, for example when
			// RemoveDelegates runs before AddDelegates has ever been called.
			if (_serverCallback != null)
				EventDelegate.Remove(serverSwitch.onChange, _serverCallback);

			if (_corpCallback != null)
				EventDelegate.Remove(corpSwitch.onChange, _corpCallback);

			if (_sectorCallback != null)
				EventDelegate.Remove(sectorSwitch.onChange, _sectorCallback);

			if (_privateCallback != null)
				EventDelegate.Remove(privateSwitch.onChange, _privateCallback);

			if (_allianceCallback != null)
				EventDelegate.Remove(allianceSwitch.onChange, _allianceCallback);

			if (_eventCallback != null)
				EventDelegate.Remove(eventSwitch.onChange, _eventCallback);


			if (_alertCallback != null)
				EventDelegate.Remove(alertSwitch.onChange, _alertCallback);

			if (_marketCallback != null)
				EventDelegate.Remove(marketSwitch.onChange, _marketCallback);

			if (_marketEventCallback != null)
				EventDelegate.Remove(marketEventSwitch.onChange, _marketEventCallback);

			if (_universeCallback != null)
				EventDelegate.Remove(universeSwitch.onChange, _universeCallback);
		}
	}
}
