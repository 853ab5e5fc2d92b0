// Stand-in for iTween: hashtable-driven tweens of GameObjects on the engine stand-in's simulated clock, with SendMessage-style callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;

public class iTween
{
    public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch }
    public enum LoopType { none, loop, pingPong }

    static readonly List<iTween> running = new List<iTween>();
    static bool hooked;

    readonly GameObject go;
    readonly string kind;
    readonly Hashtable args;
    readonly Func<(Func<float, object> eval, Action<object> set)> begin;
    readonly float time, delay;
    readonly Ease ease;
    readonly LoopType loop;
    Func<float, object> eval;
    Action<object> set;
    float clock;
    bool started, stopped, backwards;

    iTween(GameObject go, string kind, Hashtable args, Func<(Func<float, object>, Action<object>)> begin)
    {
        this.go = go; this.kind = kind; this.args = args ?? new Hashtable(); this.begin = begin;
        // Duration comes only from "time". A "speed" entry, which real iTween uses in place of
        // time, is ignored here.
        time = Num(this.args, "time", 1f);
        delay = Num(this.args, "delay", 0f);
        ease = ToEase(this.args["easetype"]);
        object lt = this.args["looptype"];
        loop = lt is LoopType l ? l : lt is string s && Enum.TryParse(s, true, out LoopType p) ? p : LoopType.none;
    }

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = Flag(args, "islocal");
        Launch(target, "move", args, () =>
        {
            Vector3 a = local ? target.transform.localPosition : target.transform.position, b = Vec(args, "position", a);
            return (t => Mix(a, b, t), v => { if (local) target.transform.localPosition = (Vector3)v; else target.transform.position = (Vector3)v; });
        });
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, "move", args, () =>
        {
            Vector3 a = target.transform.position, d = Vec(args, "amount", default), b = new Vector3(a.x + d.x, a.y + d.y, a.z + d.z);
            return (t => Mix(a, b, t), v => target.transform.position = (Vector3)v);
        });
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        if (target != null) Scale(target, args, () => Vec(args, "scale", target.transform.localScale));
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        if (target == null) return;
        Vector3 to = target.transform.localScale;
        target.transform.localScale = Vec(args, "scale", to);
        Scale(target, args, () => to);
    }

    static void Scale(GameObject target, Hashtable args, Func<Vector3> to) => Launch(target, "scale", args, () =>
    {
        Vector3 a = target.transform.localScale, b = to();
        return (t => Mix(a, b, t), v => target.transform.localScale = (Vector3)v);
    });

    public static void RotateFrom(GameObject target, Hashtable args)
    {
        if (target == null) return;
        bool local = Flag(args, "islocal");
        Vector3 to = local ? target.transform.localEulerAngles : target.transform.eulerAngles, from = Vec(args, "rotation", to);
        if (local) target.transform.localEulerAngles = from; else target.transform.eulerAngles = from;
        Rotate(target, args, local, to);
    }

    static void Rotate(GameObject target, Hashtable args, bool local, Vector3 to) => Launch(target, "rotate", args, () =>
    {
        Vector3 a = local ? target.transform.localEulerAngles : target.transform.eulerAngles;
        Vector3 b = new Vector3(a.x + Wrap(to.x - a.x), a.y + Wrap(to.y - a.y), a.z + Wrap(to.z - a.z));
        return (t => Mix(a, b, t), v => { if (local) target.transform.localEulerAngles = (Vector3)v; else target.transform.eulerAngles = (Vector3)v; });
    });

    public static void PunchScale(GameObject target, Vector3 amount, float time) => PunchScale(target, Hash("amount", amount, "time", time));

    public static void PunchScale(GameObject target, Hashtable args) => Launch(target, "punchscale", args, () =>
    {
        Vector3 a = target.transform.localScale, d = Vec(args, "amount", default);
        return (t =>
        {
            float k = t >= 1f ? 0f : (float)Math.Sin(t * Math.PI * 4) * (1f - t);
            return new Vector3(a.x + d.x * k, a.y + d.y * k, a.z + d.z * k);
        }, v => target.transform.localScale = (Vector3)v);
    });

    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, "value", args, () =>
    {
        object a = args["from"], b = args["to"];
        return (t => Mix(a, b, t), v => { });
    });

    public static void Stop(GameObject target)
    {
        foreach (var t in running) if (ReferenceEquals(t.go, target)) t.stopped = true;
    }

    public static int Count(GameObject target)
    {
        int n = 0;
        foreach (var t in running) if (!t.stopped && ReferenceEquals(t.go, target)) n++;
        return n;
    }

    static void Launch(GameObject target, string kind, Hashtable args, Func<(Func<float, object>, Action<object>)> begin)
    {
        if (target == null) return;
        running.Add(new iTween(target, kind, args, begin));
        if (hooked) return;
        hooked = true;
        EngineLoop.OnUpdate -= Update;
        EngineLoop.OnUpdate += Update;
        EngineLoop.OnReset -= Clear;
        EngineLoop.OnReset += Clear;
    }

    static void Clear() { running.Clear(); hooked = false; }

    static void Update()
    {
        // Tweens always advance by scaled Time.deltaTime. Unlike iTween, an "ignoretimescale"
        // entry has no effect in this stub.
        float dt = Time.deltaTime;
        foreach (var t in running.ToArray()) if (!t.stopped) t.Step(dt);
        running.RemoveAll(t => t.stopped);
    }

    void Step(float dt)
    {
        if (go == null) { stopped = true; return; }
        if (!go.activeInHierarchy) return;
        clock += dt;
        if (clock < delay) return;
        if (!started)
        {
            started = true;
            if (kind != "value")
                foreach (var other in running)
                    if (other != this && other.started && other.kind == kind && ReferenceEquals(other.go, go)) other.stopped = true;
            (eval, set) = begin();
            Call("onstart", null);
            if (stopped) return;
        }
        float e = clock - delay, n = time > 0 ? Math.Min(e / time, 1f) : 1f;
        object v = eval(EaseManager.Evaluate(ease, backwards ? 1f - n : n));
        set(v);
        Call("onupdate", kind == "value" ? v : null);
        if (e < time || stopped) return;
        if (loop == LoopType.none) { stopped = true; Call("oncomplete", null); return; }
        if (loop == LoopType.pingPong) backwards = !backwards;
        clock -= Math.Max(time, 0f);
    }

    void Call(string callback, object value)
    {
        if (!(args[callback] is string method)) return;
        var target = args[callback + "target"] as GameObject ?? go;
        if (args.ContainsKey(callback + "params")) value = args[callback + "params"];
        if (target == null) return;
        foreach (var c in target.GetComponents<MonoBehaviour>())
        {
            if (c == null) continue;
            for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo m = null;
                foreach (var mi in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == method && mi.GetParameters().Length <= 1) { m = mi; break; }
                if (m == null) continue;
                var ps = m.GetParameters();
                object arg = ps.Length == 0 ? null : value;
                if (arg != null && !ps[0].ParameterType.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, ps[0].ParameterType);
                try { m.Invoke(c, ps.Length == 0 ? null : new[] { arg }); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
                break;
            }
        }
    }

    static float Num(Hashtable args, string key, float fallback) => args[key] is IConvertible c ? Convert.ToSingle(c) : fallback;
    static bool Flag(Hashtable args, string key) => args != null && args[key] is bool b && b;
    static float Wrap(float d) { d %= 360f; return d > 180f ? d - 360f : d < -180f ? d + 360f : d; }

    static Vector3 Vec(Hashtable args, string key, Vector3 current)
    {
        // A Transform value always yields its world position, whatever the key. Real iTween takes
        // localScale for "scale" and the rotation for "rotation", so ScaleTo or RotateFrom given a
        // Transform behave differently here.
        Vector3 v = args[key] is Vector3 given ? given : args[key] is Transform tr ? tr.position : current;
        if (args["x"] is IConvertible x) v.x = Convert.ToSingle(x);
        if (args["y"] is IConvertible y) v.y = Convert.ToSingle(y);
        if (args["z"] is IConvertible z) v.z = Convert.ToSingle(z);
        return v;
    }

    static object Mix(object a, object b, float t)
    {
        float u = 1f - t;
        switch (a)
        {
            case Vector3 p when b is Vector3 q: return new Vector3(p.x * u + q.x * t, p.y * u + q.y * t, p.z * u + q.z * t);
            case Vector2 p when b is Vector2 q: return new Vector2(p.x * u + q.x * t, p.y * u + q.y * t);
            case Color p when b is Color q: return new Color(p.r * u + q.r * t, p.g * u + q.g * t, p.b * u + q.b * t, p.a * u + q.a * t);
            case IConvertible p when b is IConvertible q: return Convert.ToSingle(p) * u + Convert.ToSingle(q) * t;
            default: return t >= 1f ? b : a;
        }
    }

    static Ease ToEase(object easetype)
    {
        string name = easetype is EaseType et ? et.ToString() : easetype as string ?? "easeOutExpo";
        if (name.StartsWith("ease", StringComparison.OrdinalIgnoreCase)) name = name.Substring(4);
        // DOTween's Ease has no spring or punch curve, so "spring" and "punch" fall back to Linear
        // here, unlike iTween's own spring and punch easing.
        return Enum.TryParse(name, true, out Ease e) ? e : Ease.Linear;
    }
}
