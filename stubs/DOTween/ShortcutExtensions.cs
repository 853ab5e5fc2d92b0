// Stand-in for DOTween's shortcut extensions (DG.Tweening): DO* tweens on transforms, renderers, canvas groups and UI graphics.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using FloatTween = DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>;
using V3Tween = DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3, DG.Tweening.Plugins.Options.VectorOptions>;
using V2Tween = DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>;
using ColorTween = DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static ValueTweener<Vector3, VectorOptions> V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration, bool snap = false)
            => new ValueTweener<Vector3, VectorOptions>(Vector3Ops.I, g, s, end, duration) { target = target, snap = snap };

        static FloatTween F(object target, DOGetter<float> g, DOSetter<float> s, float end, float duration, bool snap = false)
            => new ValueTweener<float, FloatOptions>(FloatOps.I, g, s, end, duration) { target = target, snap = snap };

        static Vector3 With(Vector3 v, int axis, float x) { if (axis == 0) v.x = x; else if (axis == 1) v.y = x; else v.z = x; return v; }
        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        static FloatTween MoveAxis(Transform t, bool local, int axis, float end, float duration, bool snap)
            => F(t, () => Axis(local ? t.localPosition : t.position, axis),
                x => { if (local) t.localPosition = With(t.localPosition, axis, x); else t.position = With(t.position, axis, x); }, end, duration, snap);

        public static V3Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        public static FloatTween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) => MoveAxis(target, false, 1, endValue, duration, snapping);
        public static FloatTween DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) => MoveAxis(target, false, 2, endValue, duration, snapping);

        public static V3Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        public static FloatTween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => MoveAxis(target, true, 0, endValue, duration, snapping);
        public static FloatTween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => MoveAxis(target, true, 1, endValue, duration, snapping);
        public static FloatTween DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) => MoveAxis(target, true, 2, endValue, duration, snapping);

        public static V3Tween DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static V3Tween DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        static V3Tween Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            var t = V3(target, () => local ? target.localEulerAngles : target.eulerAngles,
                v => { if (local) target.localEulerAngles = v; else target.eulerAngles = v; }, endValue, duration);
            // WorldAxisAdd and LocalAxisAdd both just add endValue to the starting Euler angles in
            // this stub, whereas DOTween rotates around the world axes or the local axes for these
            // modes.
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) t.isRelative = true;
            else if (mode == RotateMode.Fast)
                t.fixEnd = (a, b) => new Vector3(a.x + DeltaAngle(a.x, b.x), a.y + DeltaAngle(a.y, b.y), a.z + DeltaAngle(a.z, b.z));
            return t;
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f; else if (d < -180f) d += 360f;
            return d;
        }

        public static V3Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(target, false, endValue, duration, mode);
        public static V3Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(target, true, endValue, duration, mode);

        static V3Tween Shaped(Transform target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 amount, float duration, Func<float, float>[] curve)
        {
            var t = V3(target, g, s, amount, duration);
            t.shape = v => new Vector3(t.startValue.x + amount.x * curve[0](v), t.startValue.y + amount.y * curve[1](v), t.startValue.z + amount.z * curve[2](v));
            return t;
        }

        static Func<float, float>[] Punch(int vibrato, float elasticity)
        {
            Func<float, float> f = v =>
            {
                float s = (float)Math.Sin(v * Math.PI * Math.Max(1, vibrato));
                return (s < 0 ? s * elasticity : s) * (1f - v);
            };
            return new[] { f, f, f };
        }

        static Func<float, float>[] Shake(float duration, int vibrato, bool fadeOut)
        {
            var rnd = new System.Random(++TweenManager.seed);
            int n = Math.Max(2, (int)(vibrato * duration));
            var curves = new Func<float, float>[3];
            for (int axis = 0; axis < 3; axis++)
            {
                var keys = new float[n + 1];
                for (int i = 1; i < n; i++) keys[i] = (float)(rnd.NextDouble() * 2 - 1);
                curves[axis] = v =>
                {
                    if (v >= 1f) return 0f;
                    float p = v * n, f = p - (int)p;
                    int i = (int)p;
                    return (keys[i] * (1f - f) + keys[i + 1] * f) * (fadeOut ? 1f - v : 1f);
                };
            }
            return curves;
        }

        public static V3Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => Shaped(target, () => target.localScale, v => target.localScale = v, punch, duration, Punch(vibrato, elasticity));
        public static V3Tween DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => Shaped(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, Punch(vibrato, elasticity));

        /// <summary>
        /// randomness is ignored in both shakes here, and snapping in DOShakePosition, whereas
        /// DOTween uses randomness to vary each shake's direction and snapping to round values to
        /// whole numbers.
        /// </summary>
        public static V3Tween DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
            => Shaped(target, () => target.localPosition, v => target.localPosition = v, strength, duration, Shake(duration, vibrato, fadeOut));
        public static V3Tween DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
            => Shaped(target, () => target.localEulerAngles, v => target.localEulerAngles = v, strength, duration, Shake(duration, vibrato, fadeOut));

        static V3Tween Jump(Transform target, bool local, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            var t = V3(target, () => local ? target.localPosition : target.position,
                v => { if (local) target.localPosition = v; else target.position = v; }, endValue, duration, snapping);
            int jumps = Math.Max(1, numJumps);
            t.shape = v =>
            {
                Vector3 p = Vector3Ops.I.Mix(t.startValue, endValue, v);
                float f = v * jumps - (int)(v * jumps);
                p.y += jumpPower * 4f * f * (1f - f);
                return p;
            };
            return t;
        }
        /// <summary>
        /// DOTween's DOLocalJump returns a Sequence, but here it is a single Vector3 tweener with
        /// the jumps drawn into its shape, so Sequence members cannot be used on the result.
        /// </summary>
        public static V3Tween DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, true, endValue, jumpPower, numJumps, duration, snapping);

        /// <summary>
        /// gizmoColor is ignored in this stub, so no path is drawn in the Scene view, unlike
        /// DOTween, which draws the path gizmo in that colour.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => new PathTweener(() => target.position, v => target.position = v, new Path(pathType, path, resolution), duration)
                { target = target, plugOptions = new PathOptions { mode = pathMode } };

        public static V2Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => new ValueTweener<Vector2, VectorOptions>(Vector2Ops.I, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration) { target = target, snap = snapping };

        static FloatTween Alpha(object target, DOGetter<Color> g, DOSetter<Color> s, float endValue, float duration)
            => F(target, () => g().a, a => { var c = g(); c.a = a; s(c); }, endValue, duration);

        static ColorTween Tint(object target, DOGetter<Color> g, DOSetter<Color> s, Color endValue, float duration)
            => new ValueTweener<Color, ColorOptions>(ColorOps.I, g, s, endValue, duration) { target = target };

        public static FloatTween DOFade(this SpriteRenderer target, float endValue, float duration) => Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        public static FloatTween DOFade(this Graphic target, float endValue, float duration) => Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        public static FloatTween DOFade(this CanvasGroup target, float endValue, float duration) => F(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static ColorTween DOColor(this Graphic target, Color endValue, float duration) => Tint(target, () => target.color, c => target.color = c, endValue, duration);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
