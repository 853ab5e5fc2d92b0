// Stand-in for DOTween's easing (DG.Tweening.Core.Easing): the standard easing curves.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>
        /// DOTween's EaseManager.Evaluate takes elapsed time, duration, overshoot or amplitude, and
        /// period, but this one takes t as a 0–1 fraction. Elastic ignores overshoot and period
        /// here, and Flash eases give plain linear t.
        /// </summary>
        public static float Evaluate(Ease ease, float t, float overshoot = 1.70158f)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            int e = (int)ease;
            if (e < (int)Ease.InSine || e > (int)Ease.InOutBounce) return t;
            int family = (e - (int)Ease.InSine) / 3, kind = (e - (int)Ease.InSine) % 3;
            if (kind == 0) return In(family, t, overshoot);
            if (kind == 1) return 1f - In(family, 1f - t, overshoot);
            return t < 0.5f ? In(family, 2f * t, overshoot) / 2f : 1f - In(family, 2f - 2f * t, overshoot) / 2f;
        }

        static float In(int family, float t, float s)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case 6: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case 7: return t <= 0f ? 0f : t >= 1f ? 1f : -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * (2 * Math.PI / 3)));
                case 8: return (s + 1f) * t * t * t - s * t * t;
                default: return 1f - BounceOut(1f - t);
            }
        }

        static float BounceOut(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
