/*
 * Binds a UnitFilter to eight child relationship-filter view models and five switches. BindData
 * hands each filter section to its child and copies the boolean flags into the switches.
 * AddDelegates makes switch changes write back into the filter. UnBindData removes those hooks and
 * then unbinds every child.
 */
using MisaTix.Library.Client.Settings;
using MisaTix.Library.Client;
using MisaTix.Unity.UI;

namespace MisaTix.Unity.SettingsUI
{
	public class UnitFilterViewModel : DataBindingBase<UnitFilter>
	{
		public RelationshipFilterViewModel ship;
		public RelationshipFilterViewModel fighter;
		public RelationshipFilterViewModel repairDrone;
		public RelationshipFilterViewModel planet;
		public RelationshipFilterViewModel garrison;
		public RelationshipFilterViewModel intradictor;
		public RelationshipFilterViewModel defensePlatform;
		public RelationshipFilterViewModel mines;

		public UISwitchControl npcSwitch;
		public UISwitchControl starPortSwitch;
		public UISwitchControl capturePointSwitch;
		public UISwitchControl cargoSwitch;
		public UISwitchControl asteroidSwitch;

		/// <summary>
		/// Each callback is kept so the same instance can be removed from the switch's onChange
		/// list.
		/// </summary>
		EventDelegate.Callback _npcCallback,
								_starPortCallback,
								_capturePointCallback,
								_cargoCallback,
								_asteroidCallback;

		protected override void BindData()
		{
			// Each child view model binds to its own part of the filter and handles its own
			// controls.
			ship.Bind(mData.Ship);
			fighter.Bind(mData.Fighter);
			repairDrone.Bind(mData.RepairDrone);
			planet.Bind(mData.Planet);
			garrison.Bind(mData.Garrison);
			intradictor.Bind(mData.Intradictor);
			defensePlatform.Bind(mData.DefensePlatform);
			mines.Bind(mData.Mines);

			// These write the switch value directly, before AddDelegates has hooked onChange.
			npcSwitch.value = mData.NPC;
			starPortSwitch.value = mData.StarPort;
			capturePointSwitch.value = mData.CapturePoint;
			cargoSwitch.value = mData.Cargo;
			asteroidSwitch.value = mData.Asteroid;
		}

		protected override void UnBindData()
		{
			// The hooks are removed first, so the switches stop writing into mData before the
			// children let go of their data.
			RemoveDelegates();

			ship.UnBind();
			fighter.UnBind();
			repairDrone.UnBind();
			planet.UnBind();
			garrison.UnBind();
			intradictor.UnBind();
			defensePlatform.UnBind();
			mines.UnBind();
		}

		protected override void AddDelegates()
		{
			_npcCallback = delegate { mData.NPC = npcSwitch.value; };
			_starPortCallback = delegate { mData.StarPort = starPortSwitch.value; };
			_capturePointCallback = delegate { mData.CapturePoint = capturePointSwitch.value; };
			_cargoCallback = delegate { mData.Cargo = cargoSwitch.value; };
			_asteroidCallback = delegate { mData.Asteroid = asteroidSwitch.value; };

			EventDelegate.Add(npcSwitch.onChange, _npcCallback);
			EventDelegate.Add(starPortSwitch.onChange, _starPortCallback);
			EventDelegate.Add(capturePointSwitch.onChange, _capturePointCallback);
			EventDelegate.Add(cargoSwitch.onChange, _cargoCallback);
			EventDelegate.Add(asteroidSwitch.onChange, _asteroidCallback);
		}

		/// <summary>
		/// The callback fields keep their delegates after removal. The null checks only skip
		/// removal when AddDelegates has never run.
		/// </summary>
		protected override void RemoveDelegates()
		{
			if (_npcCallback != null)
				EventDelegate.Remove(npcSwitch.onChange, _npcCallback);

			if (_starPortCallback != null)
				EventDelegate.Remove(starPortSwitch.onChange, _starPortCallback);

			if (_capturePointCallback != null)
				EventDelegate.Remove(capturePointSwitch.onChange, _capturePointCallback);

			if (_cargoCallback != null)
				EventDelegate.Remove(cargoSwitch.onChange, _cargoCallback);

			if (_asteroidCallback != null)
				EventDelegate.Remove(asteroidSwitch.onChange, _asteroidCallback);
		}
	}
}
