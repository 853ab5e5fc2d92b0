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
            public float constant { get => constantMax; set => constantMin = constantMax = value; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem p) { ps = p; }
            public float duration { get => ps.mDuration; set => ps.mDuration = value; }
            public bool loop { get => ps.mLoop; set => ps.mLoop = value; }
            public bool playOnAwake { get => ps.mPlayOnAwake; set => ps.mPlayOnAwake = value; }
            public MinMaxGradient startColor { get => ps.mStartColor; set => ps.mStartColor = value; }
            public MinMaxCurve startSize { get => ps.mStartSize; set => ps.mStartSize = value; }
            public MinMaxCurve startLifetime { get => ps.mStartLifetime; set => ps.mStartLifetime = value; }
            public MinMaxCurve startSpeed { get => ps.mStartSpeed; set => ps.mStartSpeed = value; }
            public MinMaxCurve startDelay { get => ps.mStartDelay; set => ps.mStartDelay = value; }
            public float simulationSpeed { get => ps.mSimulationSpeed; set => ps.mSimulationSpeed = value; }
            public int maxParticles { get => ps.mMaxParticles; set => ps.mMaxParticles = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem p) { ps = p; }
            public bool enabled { get => ps.mEmissionEnabled; set => ps.mEmissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.mRate; set => ps.mRate = value; }
        }

        float mDuration = 5f, mSimulationSpeed = 1f, started, elapsedWhenPaused;
        bool mLoop = true, mPlayOnAwake = true, mEmissionEnabled = true, playing, paused;
        int mMaxParticles = 1000;
        MinMaxGradient mStartColor = new MinMaxGradient(Color.white);
        MinMaxCurve mStartSize = 1f, mStartLifetime = 5f, mStartSpeed = 5f, mStartDelay = 0f, mRate = 10f;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public Color startColor { get => mStartColor.color; set => mStartColor = value; }
        public float startSize { get => mStartSize.constant; set => mStartSize = value; }
        public float startLifetime { get => mStartLifetime.constant; set => mStartLifetime = value; }
        public float duration => mDuration;
        public bool loop { get => mLoop; set => mLoop = value; }
        public bool playOnAwake { get => mPlayOnAwake; set => mPlayOnAwake = value; }

        float Elapsed => paused ? elapsedWhenPaused : (Time.time - started) * mSimulationSpeed;
        bool Alive => playing && (mLoop || Elapsed < mStartDelay.constantMax + mDuration + mStartLifetime.constantMax);
        public bool isPlaying => Alive && !paused;
        public bool isPaused => Alive && paused;
        public bool isStopped => !Alive;
        public bool isEmitting => isPlaying && mEmissionEnabled && (mLoop || Elapsed < mStartDelay.constantMax + mDuration);
        public int particleCount => 0;
        public float time { get => playing ? (mLoop && mDuration > 0 ? Elapsed % mDuration : Mathf.Min(Elapsed, mDuration)) : 0f; set { started = Time.time - value / Mathf.Max(mSimulationSpeed, 1e-6f); elapsedWhenPaused = value; } }

        ParticleSystem[] Group(bool withChildren) => withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Group(withChildren)) p.PlaySelf(); }
        void PlaySelf() { if (paused) { paused = false; started = Time.time - elapsedWhenPaused / Mathf.Max(mSimulationSpeed, 1e-6f); } else if (!isPlaying) { playing = true; started = Time.time; } }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior = ParticleSystemStopBehavior.StopEmitting) { foreach (var p in Group(withChildren)) { p.playing = false; p.paused = false; } }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { foreach (var p in Group(withChildren)) if (p.isPlaying) { p.elapsedWhenPaused = p.Elapsed; p.paused = true; } }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren) { foreach (var p in Group(withChildren)) if (p.Alive) return true; return false; }
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (var p in Group(withChildren)) { float e = restart ? t : p.Elapsed + t; p.playing = true; p.paused = true; p.elapsedWhenPaused = e; }
        }
        public void Emit(int count) { }
    }

    public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public float maxParticleSize { get; set; } = 0.5f;
        public float minParticleSize { get; set; }
        public ParticleSystemRenderMode renderMode { get; set; }
    }
}
