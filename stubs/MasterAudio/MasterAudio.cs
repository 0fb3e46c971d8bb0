// Stand-in for DarkTonic MasterAudio: a plain stand-in that plays no sound but keeps the buses, playlists, volumes and mute state the game sets.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// Put one in the scene (with a PlaylistController) and list its buses and playlists, as the
    /// inspector would. Sounds are ready while it exists.
    /// </summary>
    public class MasterAudio : MonoBehaviour
    {
        public class Playlist
        {
            public string playlistName;
        }

        public List<GroupBus> groupBuses = new List<GroupBus>();
        public List<Playlist> musicPlaylists = new List<Playlist>();
        public float playlistMasterVolume = 1f;
        public bool playlistsMuted;

        /// <summary>
        /// Inspector option: the object (and what hangs under it) survives scene loads.
        /// </summary>
        public bool persistBetweenScenes;

        private static MasterAudio _instance;

        private void Awake()
        {
            _instance = this;
            if (persistBetweenScenes)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        public static bool SoundsReady
        {
            get { return _instance != null; }
        }

        public static float PlaylistMasterVolume
        {
            get { return _instance.playlistMasterVolume; }
            set { _instance.playlistMasterVolume = value; }
        }

        public static bool PlaylistsMuted
        {
            get { return _instance.playlistsMuted; }
        }

        public static PlaylistController OnlyPlaylistController
        {
            get { return PlaylistController.current; }
        }

        public static GroupBus GrabBusByName(string busName)
        {
            return _instance.groupBuses.Find(b => b.busName == busName);
        }

        public static Playlist GrabPlaylist(string playlistName, bool logErrorIfNotFound)
        {
            Playlist playlist = _instance.musicPlaylists.Find(p => p.playlistName == playlistName);
            if (playlist == null && logErrorIfNotFound)
            {
                Debug.LogError("Could not find Playlist '" + playlistName + "'.");
            }
            return playlist;
        }

        public static void MuteAllPlaylists()
        {
            _instance.playlistsMuted = true;
        }

        public static void UnmuteAllPlaylists()
        {
            _instance.playlistsMuted = false;
        }

        public static void StartPlaylist(string playlistName)
        {
            OnlyPlaylistController.StartPlaylist(playlistName);
        }

        public static void StopAllPlaylists()
        {
            OnlyPlaylistController.Stop();
        }
    }
}
