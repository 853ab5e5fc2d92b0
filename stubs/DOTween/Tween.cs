// Stand-in for DOTween (DG.Tweening): tweens and sequences that run on the engine stand-in's simulated clock.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public abstract class Tween
    {
        public object id, target;
        public TweenCallback onUpdate, onStepComplete, onComplete, onKill;
        internal TweenCallback onStart;
        internal float delay, duration, position, elapsed;
        internal int loops = 1, zeroLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, playing = true, isRelative, speedBased, independent, startupDone, started, complete;
        internal Sequence parent;

        internal Tween() { TweenManager.Add(this); }
        internal abstract void Startup();
        internal abstract void Render(int loop, float pos);
        internal float FullDuration => delay + (loops < 0 ? 1 : loops) * duration;

        public float Duration(bool includeLoops = true) => !includeLoops ? duration : loops < 0 ? float.PositiveInfinity : duration * loops;
        public void Complete() { if (active && loops >= 0) GotoFull(FullDuration); }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) Complete();
            if (!active) return;
            active = false;
            if (this is Sequence s) s.KillChildren();
            Fire(onKill);
        }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Console.WriteLine("DOTween: an error inside a tween callback was taken care of: " + e); }
        }

        internal void GotoFull(float to)
        {
            if (!active) return;
            if (target is UnityEngine.Object o && o == null) { if (parent == null) active = false; return; }
            position = to;
            if (to < delay)
            {
                if (startupDone && elapsed > 0) { elapsed = 0; complete = false; Render(0, 0); }
                return;
            }
            if (!startupDone) { startupDone = true; Startup(); }
            if (!started) { started = true; Fire(onStart); }
            if (!active) return;
            bool was = complete;
            if (duration <= 0)
            {
                if (loops < 0) { Render(zeroLoops++, 0); Fire(onStepComplete); Fire(onUpdate); return; }
                complete = true;
                if (!was) Render(Math.Max(loops - 1, 0), 0);
            }
            else
            {
                float total = loops < 0 ? float.PositiveInfinity : loops * duration, e = Math.Min(to - delay, total);
                int prev = elapsed >= total ? loops - 1 : (int)(elapsed / duration);
                complete = e >= total;
                int loop = complete ? loops - 1 : (int)(e / duration);
                for (int k = Math.Max(prev, loop - 2); k < loop && active; k++) { Render(k, duration); Fire(onStepComplete); }
                if (!active) return;
                elapsed = e;
                Render(loop, complete ? duration : e - loop * duration);
            }
            if (!active) return;
            Fire(onUpdate);
            if (complete && !was && active)
            {
                Fire(onStepComplete);
                Fire(onComplete);
                if (parent == null) { playing = false; Kill(); }
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal override void Render(int loop, float pos)
        {
            float n = duration > 0 ? pos / duration : 1f;
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) n = 1f - n;
            try { Apply(EaseManager.Evaluate(ease, n), loopType == LoopType.Incremental ? loop : 0); }
            catch (Exception e)
            {
                Console.WriteLine("DOTween: tween killed, setting its value failed: " + e.Message);
                if (parent == null) active = false;
            }
        }
        internal abstract void Apply(float v, int increment);
        internal abstract void DoFrom();
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween t, TweenCallback cb)> items = new List<(float, Tween, TweenCallback)>();
        float lastAt, seqPos = -1;
        int seqLoop = -1;

        internal Sequence() { ease = Ease.Linear; }
        internal override void Startup() { }

        public Sequence Append(Tween t) { lastAt = duration; return Put(duration, t, null); }
        public Sequence Insert(float atPosition, Tween t) { lastAt = atPosition; return Put(atPosition, t, null); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) => Put(duration, null, callback);

        Sequence Put(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                if (t.parent != null || !t.active || t == this) return this;
                t.parent = this;
                if (t.loops < 0) t.loops = 1;
                duration = Math.Max(duration, at + t.FullDuration);
            }
            items.Add((at, t, cb));
            return this;
        }

        internal void KillChildren() { foreach (var it in items) if (it.t != null) it.t.active = false; }

        internal override void Render(int loop, float pos)
        {
            float p = loopType == LoopType.Yoyo && (loop & 1) == 1 ? duration - pos : pos;
            if (ease != Ease.Linear && duration > 0) p = EaseManager.Evaluate(ease, p / duration) * duration;
            if (loop != seqLoop)
            {
                if (seqLoop >= 0 && loopType != LoopType.Yoyo)
                {
                    for (int i = items.Count - 1; i >= 0; i--) items[i].t?.GotoFull(0);
                    seqPos = -1;
                }
                seqLoop = loop;
            }
            if (p >= seqPos)
            {
                foreach (var (at, t, cb) in items.ToArray())
                {
                    if (!active) return;
                    if (cb != null) { if (at > seqPos && at <= p) Fire(cb); }
                    else if (p >= at && !(t.complete && t.position >= t.FullDuration)) t.GotoFull(Math.Min(p - at, t.FullDuration));
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    var t = items[i].t;
                    if (t != null && t.startupDone) t.GotoFull(Math.Max(0, Math.Min(p - items[i].at, t.FullDuration)));
                }
            }
            seqPos = p;
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        internal static int seed;
        static bool hooked;
        static float lastUnscaled = -1;

        internal static void Add(Tween t)
        {
            tweens.Add(t);
            if (hooked) return;
            hooked = true;
            EngineLoop.OnUpdate -= Update;
            EngineLoop.OnUpdate += Update;
            EngineLoop.OnReset -= Clear;
            EngineLoop.OnReset += Clear;
        }

        static void Update()
        {
            float dt = Time.deltaTime, now = Time.unscaledTime;
            float udt = lastUnscaled < 0 ? dt : now - lastUnscaled;
            lastUnscaled = now;
            foreach (var t in tweens.ToArray())
                if (t.active && t.parent == null && t.playing) t.GotoFull(t.position + (t.independent ? udt : dt));
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        static void Clear() { tweens.Clear(); hooked = false; lastUnscaled = -1; seed = 0; }

        internal static int Kill(Func<Tween, bool> match, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && t.parent == null && match(t)) { t.Kill(complete); n++; }
            return n;
        }
    }
}
