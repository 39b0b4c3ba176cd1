// Stand-in for DOTween's DOTween class and its tween extensions (DG.Tweening.DOTween,
// TweenSettingsExtensions, TweenExtensions): Sequence, To, SetEase, SetLoops, OnComplete, Kill.
// WaitForCompletion is on Tween itself (see Tween.cs).
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Make(null, () => getter(), x => setter(x), endValue, duration, Mathf.LerpUnclamped);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Stored only: the stand-in plays every ease as Linear.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
                t._ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null)
            {
                t._ease = ease;
                t._easeOvershootOrAmplitude = overshoot;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t != null)
            {
                t._ease = ease;
                t._easeOvershootOrAmplitude = amplitude;
                t._easePeriod = period;
            }
            return t;
        }

        /// <summary>Loops is the number of plays (-1: forever); Yoyo 2 goes there and back.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null)
            {
                t._loops = loops == 0 ? 1 : loops;
                t._loopType = loopType;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t._onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween at once without OnComplete; complete: true first jumps to the end.</summary>
        public static void Kill(this Tween t, bool complete = false) => t?.KillNow(complete);
    }
}
