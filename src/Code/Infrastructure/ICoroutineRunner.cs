/*
 * Contract for starting and stopping Unity coroutines, plus running an action after a delay.
 */
using System.Collections;
using UnityEngine;

namespace Code.Infrastructure
{
    public interface ICoroutineRunner
    {
        Coroutine StartCoroutine(IEnumerator routine);
        Coroutine DelayRun(float time, System.Action action);
        void StopCoroutine(Coroutine routine);
    }
}
