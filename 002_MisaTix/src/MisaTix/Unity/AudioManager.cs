/*
 * Keeps MasterAudio's bus volumes and music in step with the account's system settings and the
 * player's current sector. Start waits until MasterAudio and its single playlist controller are
 * ready, looks up the ui and sfx buses and the passive and aggressive playlists, then sets
 * _hasStarted. From then on, every Update copies the settings volumes onto the buses and the
 * playlist master volume, then picks the playlist for the sector. Safe space switches to the
 * passive list at once, while open or frontier space switches to the aggressive list only after
 * hostileTerritoryDelay seconds. A settings-updated event reruns the playlist choice and stops
 * playlists if they are muted.
 */
using AdvancedInspector;
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using MisaTix.Library;
using MisaTix.Library.Client.Events;
using UnityEngine;
using UnityEngine.Audio;

namespace MisaTix.Unity
{
	[AdvancedInspector.AdvancedInspector]
	public class AudioManager : MonoBehaviour, IDataChanged
	{
		[AdvancedInspector.Inspect(0)]
		public AudioMixer mixer;

		[Inspect(1)]
		public string passivePlaylistName;

		[Inspect(2)]
		public string agressivePlaylistName;

		[Inspect(3)]
		public float hostileTerritoryDelay;
		
		private float _settingsUiVolume;
		private float _settingsMusicVolume;
		private float _settingsSfxVolume;

		// MasterAudio
		private GroupBus _uiBus;
		private GroupBus _sfxBus;

		// Traking Vars
		private MasterAudio.Playlist _mPassivePlaylist;
		private MasterAudio.Playlist _mAgressivePlaylist;
		private MasterAudio.Playlist _mStartupPlaylist;
		private MasterAudio.Playlist _mCurrentPlaylist;
		/// <summary>
		/// Starts true, with the switch time at or before now, so a session that begins in hostile
		/// space gets the aggressive list at once; the delay applies only after being in safe
		/// space.
		/// </summary>
		private bool _inHostileTerritory = true;
		private bool _hasStarted;
		/// <summary>
		/// The Time.time from which the aggressive list may replace the passive one in hostile
		/// space.
		/// </summary>
		private float _changePlaylistAtTime;

		#region Debug Properties
		[Inspect(0)]
		[Group("Debug Info", Priority = 10), ReadOnly]
		public string currentPlaylistName
		{
			get
			{
				if (Application.isPlaying && _mPlaylistController.ControllerIsReady)
				{
					return _mCurrentPlaylist.playlistName;
				}
				return string.Empty;
			}
		}

		[Group("Debug Info"), Inspect(1), ReadOnly]
		public float settingsUiVolume
		{
			get
			{
				return _settingsUiVolume;
			}
		}

		[ReadOnly]
		[Group("Debug Info"), Inspect(2)]
		public float settingsSfxVolume
		{
			get
			{
				return _settingsSfxVolume;
			}
		}

		[Group("Debug Info"), ReadOnly, Inspect(3)]
		public float settingsMusicVolume
		{
			get
			{
				return _settingsMusicVolume;
			}
		}

		[Inspect(4), ReadOnly]
		[Group("Debug Info")]
		public float maUiVolume
		{
			get
			{
				if (Application.isPlaying && MasterAudio.SoundsReady && _uiBus != null)
				{
					return _uiBus.volume;
				}
				return 0f;
			}
		}

		[Inspect(5), Group("Debug Info"), ReadOnly]
		public float maSfxVolume
		{
			get
			{
				if (Application.isPlaying && MasterAudio.SoundsReady && _sfxBus != null)
				{
					return _sfxBus.volume;
				}
				return 0f;
			}
		}

		[Inspect(6), ReadOnly]
		[Group("Debug Info")]
		public float maMusicVolume
		{
			get
			{
				if (Application.isPlaying && _mPlaylistController.ControllerIsReady)
				{
					return _mMusicVolume;
				}
				return 0f;
			}
		}

		[Group("Debug Info"), Inspect(7), ReadOnly]
		public bool isPlaylistMuted
		{
			get
			{
				return Application.isPlaying && _mPlaylistController.ControllerIsReady &&
					   MasterAudio.PlaylistsMuted;
			}
		}

		[ReadOnly, Inspect(8)]
		[Group("Debug Info")]
		public bool inHostileTerritory
		{
			get
			{
				return _inHostileTerritory;
			}
		}
	    #endregion

		#region Convenience Properties
		/// <summary>
		/// Null until MasterAudio reports its sounds ready.
		/// </summary>
		private PlaylistController _mPlaylistController
		{
			get
			{
				if (MasterAudio.SoundsReady)
				{
					return MasterAudio.OnlyPlaylistController;
				}
				return null;
			}
		}

		/// <summary>
		/// Reads 0 and ignores writes outside play mode or before sounds are ready.
		/// </summary>
		private float _mMusicVolume
		{
			get
			{
				if (Application.isPlaying && MasterAudio.SoundsReady)
					return MasterAudio.PlaylistMasterVolume;
				return 0;
			}
			set
			{
				if (Application.isPlaying && MasterAudio.SoundsReady)
					MasterAudio.PlaylistMasterVolume = value;
			}
		}
		#endregion

		public event GenericEventHandler OnDataChanged;

		#region Unity Events
		private IEnumerator Start()
		{
			_hasStarted = false;

			// Yielding a plain value such as 1 makes the coroutine wait one frame before checking
			// again.
			while (!MasterAudio.SoundsReady || !_mPlaylistController.ControllerIsReady)
			{
				yield return 1;
			}

			_uiBus = MasterAudio.GrabBusByName("ui");
			_sfxBus = MasterAudio.GrabBusByName("sfx");

			_mPassivePlaylist = MasterAudio.GrabPlaylist(passivePlaylistName, true);
			// An exception here ends the coroutine before _hasStarted is set, so Update stays
			// idle.
			if (_mPassivePlaylist == null)
				throw new System.NullReferenceException("passive playlist was not found in the scene");

			_mAgressivePlaylist = MasterAudio.GrabPlaylist(agressivePlaylistName, true);
			if (_mAgressivePlaylist == null)
				throw new System.NullReferenceException("agressive playlist was not found in the scene");

			// Whatever the controller already plays becomes the startup list, used while there is
			// no game state or location; if nothing is playing, the passive list is used.
			_mStartupPlaylist = _mPlaylistController.CurrentPlaylist;
			if (_mStartupPlaylist == null)
			{
				_mStartupPlaylist = _mPassivePlaylist;
			}
			_mCurrentPlaylist = _mStartupPlaylist;

			// The mixer is updated first so that the muted state reflects the settings before
			// UpdateMusicPlaylist(true) checks it.
			UpdateMixerLevels();

			UpdateMusicPlaylist(true);

			TibProxy.accountManager.onSettingsUpdatedEvent -= AccountManager_onSettingsUpdatedEvent;
			TibProxy.accountManager.onSettingsUpdatedEvent += AccountManager_onSettingsUpdatedEvent;
			
			_hasStarted = true;
		}

		private void UpdateMixerLevels()
		{
			_settingsMusicVolume = TibProxy.accountManager.systemSettings.Music;
			_settingsUiVolume = TibProxy.accountManager.systemSettings.UiSound;
			_settingsSfxVolume = TibProxy.accountManager.systemSettings.CombatSound;

			// Approximately skips near-equal values, so the bus is not rewritten every frame.
			if (!Mathf.Approximately(_settingsUiVolume, _uiBus.volume))
			{
				_uiBus.volume = _settingsUiVolume;
			}

			if (!Mathf.Approximately(_settingsSfxVolume, _sfxBus.volume))
			{
				_sfxBus.volume = _settingsSfxVolume;
			}

			// The mute, unmute and restart steps below run only when the music setting differs
			// from the current master volume.
			if (Mathf.Approximately(_settingsMusicVolume, _mMusicVolume))
				return;

			_mMusicVolume = _settingsMusicVolume;

			// A setting of 0 or less mutes every playlist and pins the master volume at 0.
			if (_mMusicVolume <= 0f)
			{
				MasterAudio.MuteAllPlaylists();
				_mMusicVolume = 0f;
			}
			else
			{
				if (MasterAudio.PlaylistsMuted)
				{
					MasterAudio.UnmuteAllPlaylists();
				}

				// After unmuting, a controller left Stopped, for example by StopPlaylist, restarts
				// the remembered current list.
				if (_mPlaylistController.PlaylistState == PlaylistController.PlaylistStates.Stopped)
				{
					MasterAudio.StartPlaylist(_mCurrentPlaylist.playlistName);
				}
			}
		}

		/// <summary>
		/// When an intended list is found, it either stops muted playback, when asked to, or starts
		/// the new list if it differs and playback is unmuted. In every case it records that list
		/// as current, so UpdateMixerLevels can restart it later.
		/// </summary>
		private void UpdateMusicPlaylist(bool stopMutedPlaylists = false)
		{
			MasterAudio.Playlist newList;

			if (TryGetIntendedPlaylist(out newList))
			{
				var intendedPlaylist = newList;
				if (stopMutedPlaylists && MasterAudio.PlaylistsMuted)
				{
					StopPlaylist();
				}
				else if (_mCurrentPlaylist != intendedPlaylist)
				{
					if (MasterAudio.PlaylistsMuted == false)
						_mPlaylistController.StartPlaylist(intendedPlaylist.playlistName);
				}
				_mCurrentPlaylist = intendedPlaylist;
			}
		}

		/// <summary>
		/// Returns false for any other sector class, which leaves the current playlist untouched.
		/// </summary>
		private bool TryGetIntendedPlaylist(out MasterAudio.Playlist playlist)
		{
			playlist = null;

			if (TibProxy.gameState == null || TibProxy.gameState.MyLoc == null)
			{
				playlist = _mStartupPlaylist;
				return true;
			}

			switch (TibProxy.gameState.MyLoc.Class)
			{
				case SectorClass.SafeTerritory:
					_inHostileTerritory = false;
					playlist = _mPassivePlaylist;
					break;

				case SectorClass.OpenTerritory:
				case SectorClass.Frontier:
					// While muted, the delay is skipped: the aggressive list is chosen and the
					// switch time is set to now.
					if (MasterAudio.PlaylistsMuted)
					{
						_inHostileTerritory = true;
						_changePlaylistAtTime = Time.time;
						playlist = _mAgressivePlaylist;
					}
					else
					{
						// For example, with a hostileTerritoryDelay of 10, entering hostile space
						// from safe space at Time.time 50 keeps the passive list until 60, then
						// switches to the aggressive list.
						if (_inHostileTerritory == false)
						{
							_inHostileTerritory = true;
							_changePlaylistAtTime = Time.time + this.hostileTerritoryDelay;
						}
						if (_changePlaylistAtTime <= Time.time)
							playlist = _mAgressivePlaylist;
						else
							playlist = _mPassivePlaylist;
					}
					break;

				default:
					return false;
			}
			return true;
		}

		/// <summary>
		/// Acts only while muted: it zeroes the master volume, unmutes and stops all lists. When
		/// the music setting later rises above zero, UpdateMixerLevels sees the difference and
		/// starts the current list again.
		/// </summary>
		private void StopPlaylist()
		{
			if (MasterAudio.PlaylistsMuted)
			{
				_mMusicVolume = 0f;
				MasterAudio.UnmuteAllPlaylists();
				MasterAudio.StopAllPlaylists();
			}
		}

		void AccountManager_onSettingsUpdatedEvent(object sender, SettingsUpdatedEventEventArgs e)
		{
			UpdateMusicPlaylist(true);
		}

		/// <summary>
		/// Re-entering starts a fresh hostile state; before Start finishes, the subscription is
		/// left to Start.
		/// </summary>
		private void OnEnable()
		{
			_inHostileTerritory = true;
			_changePlaylistAtTime = Time.time;
			if (_hasStarted)
			{
				TibProxy.accountManager.onSettingsUpdatedEvent -= AccountManager_onSettingsUpdatedEvent;
				TibProxy.accountManager.onSettingsUpdatedEvent += AccountManager_onSettingsUpdatedEvent;
			}
		}

		private void OnDisable()
		{
			TibProxy.accountManager.onSettingsUpdatedEvent -= AccountManager_onSettingsUpdatedEvent;
		}

		private void Update()
		{
			if (_hasStarted)
			{
				UpdateMixerLevels();
				UpdateMusicPlaylist();
			}
		}
		#endregion

		#region IDataChanged Implementation
		public void DataChanged()
		{
		}

		/// <summary>
		/// Raises OnDataChanged only when running in the editor and a listener is attached.
		/// </summary>
		private void FireDataChanged()
		{
			if (Application.isEditor && OnDataChanged != null)
				OnDataChanged();
		}
		#endregion
	}
}
