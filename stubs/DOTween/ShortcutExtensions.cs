// Stand-in for DOTween's shortcuts (DG.Tweening.ShortcutExtensions, DOTweenModuleUI): CanvasGroup.DOFade;
// Transform DOScale, DOShakePosition, DOShakeRotation, DOLocalMove, DOLocalMoveY, DORotateQuaternion;
// RectTransform.DOAnchorPosY.
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Tweener.Make(target, () => target.alpha, x => target.alpha = x, endValue, duration, Mathf.LerpUnclamped);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(target, () => target.localScale, x => target.localScale = x, endValue, duration, LerpVector);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Tweener.Make(target, () => target.localPosition, x => target.localPosition = Snap(x, snapping), endValue, duration, LerpVector);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Make(target, () => target.localPosition.y,
                y => target.localPosition = Snap(new Vector3(target.localPosition.x, y, target.localPosition.z), snapping),
                endValue, duration, Mathf.LerpUnclamped);

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            Tweener.Make(target, () => target.rotation, x => target.rotation = x, endValue, duration, Quaternion.Lerp);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Make(target, () => target.anchoredPosition.y,
                y => target.anchoredPosition = Snap(new Vector3(target.anchoredPosition.x, y), snapping),
                endValue, duration, Mathf.LerpUnclamped);

        /// <summary>
        /// Shakes the local position in x and y through random offsets (each turning about 180° ±
        /// randomness from the last) that shrink away when fadeOut; ends where it began.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            // randomnessMode is never read in this stub, unlike DOTween, where Harmonic gives a
            // more balanced shake than Full.
            Vector3 start = default;
            Vector3[] points = null;
            return new Tweener(target, duration,
                () =>
                {
                    start = target.localPosition;
                    float angle = Random.Range(0f, 360f);
                    points = ShakePoints(duration, vibrato, fadeOut, () =>
                    {
                        angle += 180f + Random.Range(-randomness, randomness);
                        float rad = angle * Mathf.Deg2Rad;
                        return new Vector3(MathF.Cos(rad), MathF.Sin(rad)) * strength;
                    });
                },
                p => target.localPosition = p >= 1f ? start : Snap(start + PointAt(points, p), snapping));
        }

        /// <summary>
        /// Shakes the local rotation by random angles within strength (degrees per axis) that shrink
        /// away when fadeOut; ends at the rotation it began with.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            // randomness and randomnessMode are not read in this stub, unlike DOTween, which uses
            // both to vary the direction of each rotation shake.
            Quaternion start = Quaternion.identity;
            Vector3[] points = null;
            float sign = 1f;
            return new Tweener(target, duration,
                () =>
                {
                    start = target.localRotation;
                    points = ShakePoints(duration, vibrato, fadeOut, () =>
                    {
                        sign = -sign;
                        return new Vector3(strength.x * Random.Range(-1f, 1f), strength.y * Random.Range(-1f, 1f),
                            strength.z * sign * Random.Range(0.5f, 1f));
                    });
                },
                p => target.localRotation = p >= 1f ? start : start * Quaternion.Euler(PointAt(points, p)));
        }

        /// <summary>Offsets for max(2, vibrato × duration) steps; the last is zero.</summary>
        private static Vector3[] ShakePoints(float duration, int vibrato, bool fadeOut, Func<Vector3> next)
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            var points = new Vector3[count];
            for (int i = 0; i < count - 1; i++)
                points[i] = next() * (fadeOut ? (float)(count - 1 - i) / (count - 1) : 1f);
            points[count - 1] = Vector3.zero;
            return points;
        }

        /// <summary>The offset at position 0..1: straight segments from zero through the points.</summary>
        private static Vector3 PointAt(Vector3[] points, float p)
        {
            float f = Mathf.Clamp01(p) * points.Length;
            int i = Math.Min((int)f, points.Length - 1);
            Vector3 from = i == 0 ? Vector3.zero : points[i - 1];
            return LerpVector(from, points[i], f - i);
        }

        private static Vector3 LerpVector(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        private static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
    }
}
