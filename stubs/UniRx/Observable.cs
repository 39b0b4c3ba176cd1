// Stand-in for UniRx (Observable.Timer and the Subscribe(Action) extension): the timer fires once on
// the frame loop (PlayerLoop.Updating) when the scaled Time.time has passed its due time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// Timer returns a cold observable. Each Subscribe registers an entry with FrameTimers, whose
    /// static constructor hooks PlayerLoop.Updating. Every frame, each entry whose Time.time due
    /// point has come is marked disposed, run once, then dropped.
    /// </summary>
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime) => new TimerObservable(dueTime);

        /// <summary>Cold, as in UniRx: each subscription starts its own timer.</summary>
        private sealed class TimerObservable : IObservable<long>
        {
            private readonly TimeSpan _dueTime;

            public TimerObservable(TimeSpan dueTime) => _dueTime = dueTime;

            public IDisposable Subscribe(IObserver<long> observer) =>
                FrameTimers.Start(Time.time + (float)_dueTime.TotalSeconds, () =>
                {
                    observer.OnNext(0L);
                    observer.OnCompleted();
                });
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(new ActionObserver<T>(onNext));

        private sealed class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> _onNext;

            public ActionObserver(Action<T> onNext) => _onNext = onNext;

            public void OnNext(T value) => _onNext(value);
            /// <summary>
            /// Errors are only logged here; UniRx's Subscribe(onNext) rethrows them.
            /// </summary>
            public void OnError(Exception error) => Debug.LogException(error);
            public void OnCompleted() { }
        }
    }

    /// <summary>Timers checked once per frame after the Updates; Dispose before the time cancels.</summary>
    internal static class FrameTimers
    {
        private static readonly List<Entry> _entries = new List<Entry>();

        static FrameTimers() => PlayerLoop.Updating += Update;

        internal static IDisposable Start(float dueTime, Action action)
        {
            var entry = new Entry(dueTime, action);
            _entries.Add(entry);
            return entry;
        }

        private static void Update()
        {
            foreach (Entry entry in _entries.ToArray())
            {
                if (entry.Disposed || Time.time < entry.DueTime - 1e-5f)
                    continue;
                entry.Dispose();
                try
                {
                    entry.Action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            _entries.RemoveAll(e => e.Disposed);
        }

        private sealed class Entry : IDisposable
        {
            internal readonly float DueTime;
            internal readonly Action Action;
            internal bool Disposed;

            public Entry(float dueTime, Action action)
            {
                DueTime = dueTime;
                Action = action;
            }

            public void Dispose() => Disposed = true;
        }
    }
}
