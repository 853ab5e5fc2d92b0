// Stand-in for UnityEngine.Playables: a PlayableDirector whose timeline runs on the simulated clock and reports when it stops.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorWrapMode { Hold, Loop, None }

    public sealed class PlayableDirector : Behaviour
    {
        public event Action<PlayableDirector> played, paused, stopped;
        public double duration { get; set; }
        public double time { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public bool playOnAwake { get; set; } = true;
        public PlayState state { get; private set; } = PlayState.Paused;
        bool hooked;

        public void Play()
        {
            if (!hooked) { hooked = true; EngineLoop.OnUpdate += Tick; }
            state = PlayState.Playing;
            played?.Invoke(this);
        }
        public void Pause() { state = PlayState.Paused; paused?.Invoke(this); }
        public void Stop() { bool was = state == PlayState.Playing || time > 0; state = PlayState.Paused; time = 0; if (was) stopped?.Invoke(this); }
        public void Evaluate() { }

        void Tick()
        {
            if (this == null) { EngineLoop.OnUpdate -= Tick; hooked = false; return; }
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            if (time < duration) return;
            if (extrapolationMode == DirectorWrapMode.Loop && duration > 0) time %= duration;
            else if (extrapolationMode == DirectorWrapMode.Hold) time = duration;
            else Stop();
        }
    }
}
