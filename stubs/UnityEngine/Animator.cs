// Stand-in for UnityEngine's animation and audio components: Animator and AudioSource hold their state; nothing moves or sounds.
namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        internal string m_state;
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer, float normalizedTime = 0f) { m_state = stateName; }
        public void Play(int stateNameHash) => Play(stateNameHash, -1, 0f);
        public void Play(int stateNameHash, int layer, float normalizedTime = 0f) { m_state = stateNameHash.ToString(); }
    }

    public sealed class AudioSource : Behaviour
    {
        float started;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>
        /// Playback is timed with scaled Time.time against clip.length and ignores pitch; Unity's
        /// audio ignores timeScale and speeds up with pitch.
        /// </summary>
        public bool isPlaying => playing && (loop || (clip != null && Time.time - started < clip.length));
        public void Play() { playing = true; started = Time.time; }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
    }
}
