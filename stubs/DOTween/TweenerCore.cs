// Stand-in for DOTween's core tweener types (DG.Tweening.Core, .Plugins.Options, .Plugins.Core.PathCore): value and path tweeners.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// TweenerCore here is abstract and has only the internal ValueTweener and PathTweener
    /// subclasses. Its type parameter needs only a struct, without the IPlugOptions constraint
    /// DOTween's non-abstract TweenerCore has.
    /// </summary>
    public abstract class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue, endValue, changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
    }

    internal abstract class Ops<T>
    {
        public abstract T Add(T a, T b);
        public abstract T Scale(T a, float k);
        public abstract float Length(T a);
        public virtual T Round(T a) => a;
        public T Sub(T a, T b) => Add(a, Scale(b, -1f));
        public T Mix(T a, T b, float t) => Add(Scale(a, 1f - t), Scale(b, t));
    }

    internal sealed class FloatOps : Ops<float>
    {
        public static readonly FloatOps I = new FloatOps();
        public override float Add(float a, float b) => a + b;
        public override float Scale(float a, float k) => a * k;
        public override float Length(float a) => Math.Abs(a);
        public override float Round(float a) => (float)Math.Round(a);
    }

    internal sealed class Vector2Ops : Ops<Vector2>
    {
        public static readonly Vector2Ops I = new Vector2Ops();
        public override Vector2 Add(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public override Vector2 Scale(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
        public override float Length(Vector2 a) => (float)Math.Sqrt(a.x * a.x + a.y * a.y);
        public override Vector2 Round(Vector2 a) => new Vector2((float)Math.Round(a.x), (float)Math.Round(a.y));
    }

    internal sealed class Vector3Ops : Ops<Vector3>
    {
        public static readonly Vector3Ops I = new Vector3Ops();
        public override Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override Vector3 Scale(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public override float Length(Vector3 a) => (float)Math.Sqrt(a.x * a.x + a.y * a.y + a.z * a.z);
        public override Vector3 Round(Vector3 a) => new Vector3((float)Math.Round(a.x), (float)Math.Round(a.y), (float)Math.Round(a.z));
    }

    internal sealed class ColorOps : Ops<Color>
    {
        public static readonly ColorOps I = new ColorOps();
        public override Color Add(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        public override Color Scale(Color a, float k) => new Color(a.r * k, a.g * k, a.b * k, a.a * k);
        public override float Length(Color a) => (float)Math.Sqrt(a.r * a.r + a.g * a.g + a.b * a.b + a.a * a.a);
    }

    internal sealed class ValueTweener<T, TOpt> : TweenerCore<T, T, TOpt> where TOpt : struct
    {
        readonly Ops<T> ops;
        internal Func<float, T> shape;
        internal Func<T, T, T> fixEnd;
        internal bool snap;
        bool reverse;

        internal ValueTweener(Ops<T> ops, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            this.ops = ops; this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration;
        }

        internal override void Startup()
        {
            startValue = getter();
            if (shape == null)
            {
                if (isRelative) endValue = ops.Add(startValue, endValue);
                else if (fixEnd != null) endValue = fixEnd(startValue, endValue);
            }
            Prepared();
        }

        void Prepared()
        {
            changeValue = ops.Sub(endValue, startValue);
            if (speedBased) duration = duration > 0 ? ops.Length(changeValue) / duration : 0;
        }

        internal override void DoFrom()
        {
            if (startupDone) return;
            startupDone = true;
            T cur = getter();
            if (shape != null) { startValue = cur; reverse = true; }
            else { startValue = isRelative ? ops.Add(cur, endValue) : endValue; endValue = cur; }
            Prepared();
            setter(shape != null ? shape(1f) : startValue);
        }

        internal override void Apply(float v, int increment)
        {
            T val;
            if (shape != null) val = shape(reverse ? 1f - v : v);
            else if (increment == 0) val = ops.Mix(startValue, endValue, v);
            else { T d = ops.Scale(changeValue, increment); val = ops.Mix(ops.Add(startValue, d), ops.Add(endValue, d), v); }
            setter(snap ? ops.Round(val) : val);
        }
    }

    internal sealed class PathTweener : TweenerCore<Vector3, Path, PathOptions>
    {
        bool reverse;

        internal PathTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Path path, float duration)
        {
            this.getter = getter; this.setter = setter; startValue = endValue = path; this.duration = duration;
        }

        internal override void Startup()
        {
            endValue.Build(getter(), isRelative);
            if (speedBased) duration = duration > 0 ? endValue.length / duration : 0;
        }

        internal override void DoFrom()
        {
            if (startupDone) return;
            startupDone = true;
            Startup();
            reverse = true;
            setter(endValue.At(1f));
        }

        internal override void Apply(float v, int increment) => setter(endValue.At(reverse ? 1f - v : v));
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { public bool snapping; }
    /// <summary>
    /// VectorOptions here holds only snapping. DOTween's VectorOptions also has an axis constraint
    /// that limits a vector tween to one axis.
    /// </summary>
    public struct VectorOptions { public bool snapping; }
    public struct ColorOptions { public bool alphaOnly; }
    /// <summary>
    /// PathOptions here holds only mode, and PathTweener never reads plugOptions, so a path tween
    /// never orients its target. DOTween's PathOptions also carries orientation, look-at and
    /// closed-path settings.
    /// </summary>
    public struct PathOptions { public PathMode mode; }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    using DG.Tweening.Core;

    public class Path
    {
        public PathType type;
        public Vector3[] wps;
        public float length;
        readonly int resolution;
        Vector3[] pts;
        float[] lens;

        public Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment)
        {
            this.type = type; wps = waypoints ?? new Vector3[0]; resolution = Math.Max(1, subdivisionsXSegment);
        }

        internal void Build(Vector3 start, bool relative)
        {
            var w = new List<Vector3> { start };
            foreach (var p in wps) w.Add(relative ? new Vector3(start.x + p.x, start.y + p.y, start.z + p.z) : p);
            var list = new List<Vector3> { start };
            for (int i = 0; i + 1 < w.Count; i++)
            {
                if (type != PathType.CatmullRom || w.Count < 3) { list.Add(w[i + 1]); continue; }
                Vector3 a = w[Math.Max(i - 1, 0)], b = w[i], c = w[i + 1], d = w[Math.Min(i + 2, w.Count - 1)];
                for (int s = 1; s <= resolution; s++)
                    list.Add(s == resolution ? c : CatmullRom(a, b, c, d, (float)s / resolution));
            }
            pts = list.ToArray();
            lens = new float[pts.Length];
            for (int i = 1; i < pts.Length; i++) lens[i] = lens[i - 1] + Vector3Ops.I.Length(Vector3Ops.I.Sub(pts[i], pts[i - 1]));
            length = lens[lens.Length - 1];
        }

        static Vector3 CatmullRom(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            float F(float p0, float p1, float p2, float p3) =>
                0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
            return new Vector3(F(a.x, b.x, c.x, d.x), F(a.y, b.y, c.y, d.y), F(a.z, b.z, c.z, d.z));
        }

        internal Vector3 At(float t)
        {
            if (pts == null || pts.Length == 0) return default;
            if (t >= 1f || length <= 0) return t <= 0 ? pts[0] : pts[pts.Length - 1];
            if (t <= 0) return pts[0];
            float d = t * length;
            int i = 1;
            while (i < pts.Length - 1 && lens[i] < d) i++;
            float seg = lens[i] - lens[i - 1];
            return Vector3Ops.I.Mix(pts[i - 1], pts[i], seg > 0 ? (d - lens[i - 1]) / seg : 1f);
        }
    }
}
