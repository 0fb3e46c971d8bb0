/*
 * Binds system settings and a separate SocialSettings object to switches and sliders. BindData
 * copies the stored values into the controls, and AddDelegates hooks each control's onChange so
 * that user edits write back. The two-argument Bind has to be used so that _socialSettings is set
 * before the inherited Bind runs. The reject-trades and reject-invites switches are inverted, so
 * on means allowed.
 */
using UnityEngine;
using AdvancedInspector;
using MisaTix.Unity.UI;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
	public class SystemSettingsViewModel : DataBindingBase<Library.Client.Settings.SystemSettings>
	{
		public UISwitchControl combatFlash;
		public UISwitchControl background;
		public UISwitchControl visuals;
		public UISwitchControl gridLines;

		public UISwitchControl rejectTrades;
		public UISwitchControl rejectInvites;
		public UISwitchControl filterProfanity;

		public UISwitchControl showPortraits;
		public UISwitchControl allowPortraitScreenMode;

		public UISlider combatSound;
		public UISlider music;
		public UISlider uiSound;

		/// <summary>
		/// Each callback is kept in a field so the same delegate instance can later be passed to
		/// EventDelegate.Remove.
		/// </summary>
		EventDelegate.Callback 	_combatFlashCallback,
								_combatSoundCallback,
								_backgroundCallback,
								_musicCallback,
								_uiSoundCallback,
								_visualsCallback,
								_gridLinesCallback,
								_rejectTradesCallback,
								_rejectInvitesCallback,
								_filterProfanityCallback,
								_showPortraitsCallback,
								_allowPortraitScreenModeCallback;

		/// <summary>
		/// Set only by the two-argument Bind. BindData and three of the callbacks dereference it.
		/// </summary>
		SocialSettings _socialSettings;

		public void Bind(SystemSettings sysSettings, SocialSettings socSettings)
		{
			// This assignment must come before Bind(sysSettings) so the social settings are in
			// place when the inherited binding runs.
			_socialSettings = socSettings;
			Bind(sysSettings);
		}

		protected override void BindData()
		{
			combatFlash.Set(mData.CombatFlash);
			background.Set(mData.Background);
			visuals.Set(mData.Visuals);
			gridLines.Set(mData.Gridlines);
			allowPortraitScreenMode.Set(mData.AllowPortraitScreenMode);

			// The sliders get their values and are then forced to refresh, so the bar and thumb
			// show the stored level.
			uiSound.value = mData.UiSound;
			combatSound.value = mData.CombatSound;
			music.value = mData.Music;
			showPortraits.value = mData.ShowPortraits;

			uiSound.ForceUpdate();
			music.ForceUpdate();
			combatSound.ForceUpdate();

			// The switches show the opposite of the stored flags, so RejectTrades false shows as
			// on. The matching callbacks negate again, so a change round-trips correctly.
			rejectTrades.Set(!_socialSettings.RejectTrades);
			rejectInvites.Set(!_socialSettings.RejectInvites);
			filterProfanity.Set(_socialSettings.FilterProfanity);
		}

		/// <summary>
		/// Nothing to release here, because the control hooks are removed in RemoveDelegates.
		/// </summary>
		protected override void UnBindData()
		{
		}

		protected override void AddDelegates()
		{
			_combatSoundCallback = delegate { mData.CombatSound = combatSound.value; };
			_musicCallback = delegate { mData.Music = music.value; };
			_uiSoundCallback = delegate { mData.UiSound = uiSound.value; };
			_combatFlashCallback = delegate { mData.CombatFlash = combatFlash.value; };
			_backgroundCallback = delegate { mData.Background = background.value; };
			_visualsCallback = delegate { mData.Visuals = visuals.value; };
			_gridLinesCallback = delegate { mData.Gridlines = gridLines.value; };

			_showPortraitsCallback = delegate { mData.ShowPortraits = showPortraits.value; };

			// Negated to mirror the inverted display set in BindData.
			_rejectInvitesCallback = delegate { _socialSettings.RejectInvites = !rejectInvites.value; };
			_rejectTradesCallback = delegate { _socialSettings.RejectTrades = !rejectTrades.value; };
			_filterProfanityCallback = delegate { _socialSettings.FilterProfanity = filterProfanity.value; };
			// Besides storing the flag, this applies it at once to the device's autorotation
			// setting.
			_allowPortraitScreenModeCallback = delegate 
			{ 
				mData.AllowPortraitScreenMode = allowPortraitScreenMode.value; 
				Screen.autorotateToPortrait =  allowPortraitScreenMode.value;
			};

			EventDelegate.Add(combatFlash.onChange, _combatFlashCallback);
			EventDelegate.Add(background.onChange, _backgroundCallback);
			EventDelegate.Add(visuals.onChange, _visualsCallback);
			EventDelegate.Add(gridLines.onChange, _gridLinesCallback);
			EventDelegate.Add(rejectInvites.onChange, _rejectInvitesCallback);
			EventDelegate.Add(rejectTrades.onChange, _rejectTradesCallback);
			EventDelegate.Add(filterProfanity.onChange, _filterProfanityCallback);
			EventDelegate.Add(showPortraits.onChange, _showPortraitsCallback);
			EventDelegate.Add(music.onChange, _musicCallback);
			EventDelegate.Add(uiSound.onChange, _uiSoundCallback);
			EventDelegate.Add(combatSound.onChange, _combatSoundCallback);
			EventDelegate.Add(allowPortraitScreenMode.onChange, _allowPortraitScreenModeCallback);
		}

		protected override void RemoveDelegates()
		{
			// The null checks let this run before AddDelegates has ever been called. Nulling the
			// fields afterwards makes a second call do nothing.
			if (_combatFlashCallback != null) EventDelegate.Remove(combatFlash.onChange, _combatFlashCallback);
			if (_combatSoundCallback != null) EventDelegate.Remove(combatSound.onChange, _combatSoundCallback);
			if (_backgroundCallback != null) EventDelegate.Remove(background.onChange, _backgroundCallback);
			if (_musicCallback != null) EventDelegate.Remove(music.onChange, _musicCallback);
			if (_uiSoundCallback != null) EventDelegate.Remove(uiSound.onChange, _uiSoundCallback);
			if (_visualsCallback != null) EventDelegate.Remove(visuals.onChange, _visualsCallback);
			if (_gridLinesCallback != null) EventDelegate.Remove(gridLines.onChange, _gridLinesCallback);
			if (_showPortraitsCallback != null) EventDelegate.Remove(showPortraits.onChange, _showPortraitsCallback);
			if (_rejectInvitesCallback != null) EventDelegate.Remove(rejectInvites.onChange, _rejectInvitesCallback);
			if (_rejectTradesCallback != null) EventDelegate.Remove(rejectTrades.onChange, _rejectTradesCallback);
			if (_filterProfanityCallback != null) EventDelegate.Remove(filterProfanity.onChange, _filterProfanityCallback);
			if (_allowPortraitScreenModeCallback != null) EventDelegate.Remove(allowPortraitScreenMode.onChange, _allowPortraitScreenModeCallback);

			_combatFlashCallback = null;
			_combatSoundCallback = null;
			_backgroundCallback = null;
			_musicCallback = null;
			_uiSoundCallback = null;
			_visualsCallback = null;
			_gridLinesCallback = null;
			_showPortraitsCallback = null;
			_rejectInvitesCallback = null;
			_rejectTradesCallback = null;
			_filterProfanityCallback = null;
			_allowPortraitScreenModeCallback = null;
		}

		void Awake()
		{
			// The control is hidden from the start, but BindData and AddDelegates still set and
			// hook it.
			allowPortraitScreenMode.gameObject.SetActive(false);
		}
	}
}
