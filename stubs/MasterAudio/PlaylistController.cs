// Stand-in for DarkTonic MasterAudio's PlaylistController: a plain stand-in that plays nothing but keeps its current playlist and state.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaylistController : MonoBehaviour
    {
        public enum PlaylistStates
        {
            Stopped,
            Playing
        }

        internal static PlaylistController current;

        /// <summary>
        /// Inspector option: the playlist started when the scene starts; none when empty.
        /// </summary>
        public string startPlaylistName;

        private void Awake()
        {
            current = this;
            ControllerIsReady = true;
        }

        private void Start()
        {
            if (!string.IsNullOrEmpty(startPlaylistName))
            {
                StartPlaylist(startPlaylistName);
            }
        }

        public bool ControllerIsReady { get; private set; }

        public MasterAudio.Playlist CurrentPlaylist { get; private set; }

        public PlaylistStates PlaylistState { get; private set; }

        /// <summary>
        /// An unknown name leaves the current playlist and state as they are.
        /// </summary>
        public void StartPlaylist(string playlistName)
        {
            MasterAudio.Playlist playlist = MasterAudio.GrabPlaylist(playlistName, true);
            if (playlist == null)
            {
                return;
            }
            CurrentPlaylist = playlist;
            PlaylistState = PlaylistStates.Playing;
        }

        internal void Stop()
        {
            PlaylistState = PlaylistStates.Stopped;
        }
    }
}
