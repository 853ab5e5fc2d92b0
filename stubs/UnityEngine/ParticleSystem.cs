// Stand-in for UnityEngine.ParticleSystem: holds its settings and play state on the simulated clock; emits nothing visible.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color colorMin, colorMax;
            public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
            public Color color { get => colorMax; set => colorMin = colorMax = value; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax;
            public MinMaxCurve(float c) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = c; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem p) { ps = p; }
            public float duration { get => ps.mDuration; set => ps.mDuration = value; }
            public bool loop { get => ps.mLoop; set => ps.mLoop = value; }
            public MinMaxGradient startColor { get => ps.mStartColor; set => ps.mStartColor = value; }
            public MinMaxCurve startSize { get => ps.mStartSize; set => ps.mStartSize = value; }
            public MinMaxCurve startLifetime { get => ps.mStartLifetime; set => ps.mStartLifetime = value; }
        }

        float mDuration = 5f, mSimulationSpeed = 1f, started, elapsedWhenPaused;
        bool mLoop = true, playing, paused;
        MinMaxGradient mStartColor = new MinMaxGradient(Color.white);
        MinMaxCurve mStartSize = 1f, mStartLifetime = 5f, mStartDelay = 0f;

        public MainModule main => new MainModule(this);
        public Color startColor { get => mStartColor.color; set => mStartColor = value; }
        public float duration => mDuration;
        public bool loop { get => mLoop; set => mLoop = value; }

        float Elapsed => paused ? elapsedWhenPaused : (Time.time - started) * mSimulationSpeed;
        bool Alive => playing && (mLoop || Elapsed < mStartDelay.constantMax + mDuration + mStartLifetime.constantMax);
        public bool isPlaying => Alive && !paused;
        public float time { get => playing ? (mLoop && mDuration > 0 ? Elapsed % mDuration : Mathf.Min(Elapsed, mDuration)) : 0f; set { started = Time.time - value / Mathf.Max(mSimulationSpeed, 1e-6f); elapsedWhenPaused = value; } }

        ParticleSystem[] Group(bool withChildren) => withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Group(withChildren)) p.PlaySelf(); }
        void PlaySelf() { if (paused) { paused = false; started = Time.time - elapsedWhenPaused / Mathf.Max(mSimulationSpeed, 1e-6f); } else if (!isPlaying) { playing = true; started = Time.time; } }
        public void Stop() => Stop(true);
        /// <summary>
        /// The behavior argument is ignored and each system stops at once, so isPlaying turns
        /// false; in Unity StopEmitting lets existing particles live out, while
        /// StopEmittingAndClear removes them.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior = ParticleSystemStopBehavior.StopEmitting) { foreach (var p in Group(withChildren)) { p.playing = false; p.paused = false; } }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public float maxParticleSize { get; set; } = 0.5f;
    }
}
