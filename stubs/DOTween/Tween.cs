// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): tweens play on the frame loop
// (PlayerLoop.Updating) by Time.deltaTime, from the value read at their first update to the end value.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public abstract class Tween
    {
        private const float Epsilon = 1e-5f;

        internal float _duration;
        internal int _loops = 1;
        internal LoopType _loopType;
        internal Ease _ease = Ease.OutQuad;
        internal float _easeOvershootOrAmplitude = 1.70158f;
        internal float _easePeriod;
        internal TweenCallback _onComplete;
        internal bool _killed;
        internal bool _complete;
        internal bool _sequenced;
        private readonly Object _target;
        private bool _started;
        private float _elapsed;

        internal Tween(Object target, float duration)
        {
            _target = target;
            _duration = duration;
            TweenRunner.Add(this);
        }

        /// <summary>Infinite loops last one loop inside a sequence.</summary>
        internal float FullDuration => _loops < 0 ? (_sequenced ? _duration : float.PositiveInfinity) : _duration * _loops;

        /// <summary>Reads the start values: called at the first update.</summary>
        protected abstract void Startup();

        /// <summary>Sets the value at position 0..1 of one loop.</summary>
        protected abstract void Apply(float position);

        /// <summary>
        /// A yield instruction that ends when the tween completes or is killed. DOTween has it as an
        /// extension method; here it is a member so that callers without `using DG.Tweening` find it.
        /// </summary>
        public CustomYieldInstruction WaitForCompletion() => new Completion(this);

        internal void Advance(float dt)
        {
            _elapsed += dt;
            Goto(_elapsed);
            if (_complete)
                _killed = true;
        }

        /// <summary>Plays the tween to this time from its start; completes it at its end.</summary>
        internal void Goto(float time)
        {
            if (_killed)
                return;
            if (_target is not null && _target == null)
            {
                // The target was destroyed: killed without a word, as DOTween's safe mode does.
                _killed = true;
                return;
            }
            float full = FullDuration;
            bool done = time >= full - Epsilon || _duration <= 0f;
            int loops = _loops < 0 ? 1 : Math.Max(1, _loops);
            int loop;
            float position;
            if (done)
            {
                loop = loops - 1;
                position = 1f;
            }
            else
            {
                loop = (int)(time / _duration);
                position = (time - loop * _duration) / _duration;
            }
            if (_loopType == LoopType.Yoyo && loop % 2 == 1)
                position = 1f - position;
            try
            {
                if (!_started)
                {
                    _started = true;
                    Startup();
                }
                Apply(position);
            }
            catch (Exception e)
            {
                Debug.LogWarning($"DOTween: a tween was killed after an error: {e.Message}");
                _killed = true;
                return;
            }
            if (done && !_complete)
            {
                _complete = true;
                try
                {
                    _onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal void KillNow(bool complete)
        {
            if (_killed)
                return;
            if (complete && !_complete)
                Goto(_loops < 0 ? _duration : FullDuration);
            _killed = true;
        }
    }

    internal sealed class Completion : CustomYieldInstruction
    {
        private readonly Tween _tween;

        public Completion(Tween tween) => _tween = tween;

        public override bool keepWaiting => !_tween._killed && !_tween._complete;
    }

    /// <summary>A tween of one value: a start read at the first update, lerped toward the end.</summary>
    public class Tweener : Tween
    {
        private readonly Action _startup;
        private readonly Action<float> _apply;

        internal Tweener(Object target, float duration, Action startup, Action<float> apply) : base(target, duration)
        {
            _startup = startup;
            _apply = apply;
        }

        protected override void Startup() => _startup();

        protected override void Apply(float position) => _apply(position);

        /// <summary>From the getter's value at the first update to the end; exact at both ends.</summary>
        internal static Tweener Make<T>(Object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return new Tweener(target, duration,
                () => start = getter(),
                p => setter(p >= 1f ? endValue : p <= 0f ? start : lerp(start, endValue, p)));
        }
    }

    /// <summary>
    /// Tweens laid on a timeline: Append after everything so far, Join beside the last appended one.
    /// The sequence drives them; its duration is the end of its last child.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(Tween tween, float start)> _children = new List<(Tween, float)>();
        private float _lastStart;

        internal Sequence() : base(null, 0f) { }

        public Sequence Append(Tween t)
        {
            Add(t, _duration);
            return this;
        }

        public Sequence Join(Tween t)
        {
            Add(t, _lastStart);
            return this;
        }

        private void Add(Tween t, float start)
        {
            if (t == null)
                return;
            t._sequenced = true;
            TweenRunner.Remove(t);
            _children.Add((t, start));
            _lastStart = start;
            _duration = Math.Max(_duration, start + t.FullDuration);
        }

        protected override void Startup() { }

        protected override void Apply(float position)
        {
            float time = position * _duration;
            foreach ((Tween child, float start) in _children.ToArray())
            {
                float local = time - start;
                if (child._killed || local < 0f)
                    continue;
                float full = child.FullDuration;
                if (child._complete && local >= full)
                    continue;
                child.Goto(Math.Min(local, full));
            }
        }
    }

    /// <summary>Plays the tweens that are not in a sequence, once per frame after the Updates.</summary>
    internal static class TweenRunner
    {
        private static readonly List<Tween> _active = new List<Tween>();

        static TweenRunner() => PlayerLoop.Updating += Update;

        internal static void Add(Tween t) => _active.Add(t);

        internal static void Remove(Tween t) => _active.Remove(t);

        private static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in _active.ToArray())
                if (!t._killed && !t._sequenced)
                    t.Advance(dt);
            _active.RemoveAll(t => t._killed || t._sequenced);
        }
    }
}
