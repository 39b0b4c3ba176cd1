/*
 * Runs an action once after a delay via UniRx; disposing the returned subscription first cancels
 * it.
 */
using System;
using UniRx;

namespace Game.Extensions
{
    public static class Timer
    {
        public static IDisposable RunTimer(float seconds, Action completeTimerAction)
        {
            return Observable.Timer(TimeSpan.FromSeconds(seconds)).Subscribe(_ => completeTimerAction?.Invoke());
        }
    }
}
