// Stand-in for DOTween's Ease enum and easing equations (the package is not available here).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    static class EaseFunctions
    {
        /// <summary>
        /// This stub fixes the overshoot of the Back eases at this value, whereas DOTween takes it
        /// per tween, with this as the default.
        /// </summary>
        const float Back = 1.70158f;

        static float Pow(float t, int n) { float r = 1f; for (int i = 0; i < n; i++) r *= t; return r; }
        static float InOut(float t, Func<float, float> easeIn) => t < 0.5f ? easeIn(t * 2f) / 2f : 1f - easeIn((1f - t) * 2f) / 2f;
        static float Out(float t, Func<float, float> easeIn) => 1f - easeIn(1f - t);

        static float BounceOut(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
        /// <summary>
        /// This stub fixes the period at 0.3 and uses no amplitude, whereas DOTween takes both per
        /// tween.
        /// </summary>
        static float ElasticIn(float t) => t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075f) * (2 * Math.PI) / 0.3f));
        static float ExpoIn(float t) => t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
        static float CircIn(float t) => 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
        static float SineIn(float t) => 1f - (float)Math.Cos(t * Math.PI / 2);
        static float BackIn(float t) => t * t * ((Back + 1f) * t - Back);

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                // INTERNAL_Custom runs linearly in this stub, whereas DOTween eases it with the
                // tween's own curve or function.
                case Ease.Linear: case Ease.Unset: case Ease.INTERNAL_Custom: return t;
                case Ease.INTERNAL_Zero: return 1f;
                case Ease.InSine: return SineIn(t);
                case Ease.OutSine: return Out(t, SineIn);
                case Ease.InOutSine: return InOut(t, SineIn);
                case Ease.InQuad: return Pow(t, 2);
                case Ease.OutQuad: return Out(t, x => Pow(x, 2));
                case Ease.InOutQuad: return InOut(t, x => Pow(x, 2));
                case Ease.InCubic: return Pow(t, 3);
                case Ease.OutCubic: return Out(t, x => Pow(x, 3));
                case Ease.InOutCubic: return InOut(t, x => Pow(x, 3));
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return Out(t, x => Pow(x, 4));
                case Ease.InOutQuart: return InOut(t, x => Pow(x, 4));
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return Out(t, x => Pow(x, 5));
                case Ease.InOutQuint: return InOut(t, x => Pow(x, 5));
                case Ease.InExpo: return ExpoIn(t);
                case Ease.OutExpo: return Out(t, ExpoIn);
                case Ease.InOutExpo: return InOut(t, ExpoIn);
                case Ease.InCirc: return CircIn(t);
                case Ease.OutCirc: return Out(t, CircIn);
                case Ease.InOutCirc: return InOut(t, CircIn);
                case Ease.InElastic: return ElasticIn(t);
                case Ease.OutElastic: return Out(t, ElasticIn);
                case Ease.InOutElastic: return InOut(t, ElasticIn);
                case Ease.InBack: return BackIn(t);
                case Ease.OutBack: return Out(t, BackIn);
                case Ease.InOutBack: return InOut(t, BackIn);
                case Ease.InBounce: return Out(t, BounceOut);
                case Ease.OutBounce: return BounceOut(t);
                case Ease.InOutBounce: return InOut(t, x => 1f - BounceOut(1f - x));
                // Flash, InFlash, OutFlash and InOutFlash land here and run linearly, whereas
                // DOTween flashes them by the tween's overshoot and period.
                default: return t;
            }
        }
    }
}
