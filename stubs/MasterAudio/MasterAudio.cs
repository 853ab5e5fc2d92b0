// Stand-in for Master Audio (DarkTonic.MasterAudio): calls play nothing audible; volumes, mutes and the current playlist are held.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaySoundResult
    {
        public bool SoundPlayed;
        public bool SoundScheduled;
    }

    public class MasterAudio : MonoBehaviour
    {
        public static float MasterVolumeLevel = 1f;
        public static float PlaylistMasterVolume = 1f;
        public static bool PlaylistsMuted;
        public static bool MixerMuted;
        public static string CurrentPlaylistName;
        public static bool PlaylistPlaying;

        static MasterAudio() { EngineLoop.OnReset += () => { MasterVolumeLevel = PlaylistMasterVolume = 1f; PlaylistsMuted = MixerMuted = PlaylistPlaying = false; CurrentPlaylistName = null; }; }

        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null) => new PlaySoundResult();
        public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null) => false;
        public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null) => new PlaySoundResult();
        public static void StopAllOfSound(string sType) { }
        public static void FadeOutAllOfSound(string sType, float fadeTime) { }
        public static void ChangePlaylistByName(string playlistName, bool start = true) { CurrentPlaylistName = playlistName; PlaylistPlaying = start; }
        public static void StartPlaylist(string playlistName) => ChangePlaylistByName(playlistName, true);
        public static void StopPlaylist() => PlaylistPlaying = false;
        public static void MuteEverything() { MixerMuted = true; PlaylistsMuted = true; }
        public static void UnmuteEverything() { MixerMuted = false; PlaylistsMuted = false; }
    }
}
