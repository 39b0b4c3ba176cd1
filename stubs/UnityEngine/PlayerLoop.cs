// Stand-in for Unity's player loop, Time, Input and coroutines. PlayerLoop.RunFrame is a call of
// the stand-in only: the host (the Unity player's part) calls it once per frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<(Object target, float time)> _destroys = new List<(Object, float)>();

        /// <summary>Runs each frame after the Updates: tweens and timers hang on it.</summary>
        internal static event Action Updating;

        /// <summary>
        /// One frame of dt seconds: scene loads, Starts and Updates, coroutines, tweens, end-of-frame
        /// waits, then destroys that are due.
        /// </summary>
        public static void RunFrame(float dt)
        {
            Time.Advance(dt);
            SceneManagement.SceneManager.RunPendingLoad();
            // Only Start and Update are sent in this stub, unlike Unity, which also sends
            // FixedUpdate and LateUpdate as part of each frame.
            Lifecycle.RunUpdates();
            Coroutines.Resume(endOfFrame: false);
            Updating?.Invoke();
            Coroutines.Resume(endOfFrame: true);
            RunDestroys();
            Input.EndFrame();
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj is null)
                return;
            _destroys.Add((obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (var item in _destroys.ToArray())
            {
                if (item.time <= Time.time)
                {
                    _destroys.Remove(item);
                    Lifecycle.DestroyNow(item.target);
                }
            }
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            // deltaTime has no upper bound in this stub, unlike Unity, which caps it at
            // Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    /// <summary>The host sets the pointer for each frame; Down and Up hold for that one frame.</summary>
    public static class Input
    {
        private static bool _held;
        private static bool _down;
        private static bool _up;

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        /// <summary>
        /// Only button 0 is tracked, so any other button reads false in this stub, unlike Unity,
        /// which also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && _held;
        public static bool GetMouseButtonDown(int button) => button == 0 && _down;
        public static bool GetMouseButtonUp(int button) => button == 0 && _up;

        /// <summary>Sets the left button for the next frame: a change of state is a Down or an Up.</summary>
        public static void SetMouseButton(bool held)
        {
            _down |= held && !_held;
            _up |= !held && _held;
            _held = held;
        }

        internal static void EndFrame()
        {
            _down = false;
            _up = false;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal object Waiting;
        internal float WaitUntil;
        internal int ResumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }

        internal void Stop() => Done = true;
    }

    /// <summary>Runs coroutines: the first step inside StartCoroutine, the rest on the frame loop.</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> _running = new List<Coroutine>();
        private static readonly object NextFrame = new object();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner?.name}' is inactive!");
                coroutine.Done = true;
                return coroutine;
            }
            _running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in _running)
                if (c.Owner == owner)
                    c.Done = true;
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in _running.ToArray())
            {
                if (c.Done || endOfFrame != c.Waiting is WaitForEndOfFrame)
                    continue;
                if (!endOfFrame && !Ready(c))
                    continue;
                c.Waiting = null;
                Step(c);
            }
            _running.RemoveAll(c => c.Done);
        }

        private static bool Ready(Coroutine c) => c.Waiting switch
        {
            null => true,
            WaitForSeconds _ => Time.time >= c.WaitUntil,
            Coroutine other => other.Done,
            CustomYieldInstruction custom => !custom.keepWaiting,
            SceneManagement.AsyncOperation op => op.isDone,
            _ => Time.frameCount >= c.ResumeFrame,
        };

        private static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                if (c.Owner == null)
                {
                    c.Done = true;
                    return;
                }
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Done = true;
                    return;
                }
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0)
                        c.Done = true;
                    continue;
                }
                object current = top.Current;
                switch (current)
                {
                    case WaitForSeconds wait:
                        c.Waiting = wait;
                        c.WaitUntil = Time.time + wait.Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.Waiting = current;
                        return;
                    case Coroutine other:
                        if (other.Done)
                            continue;
                        c.Waiting = other;
                        return;
                    case CustomYieldInstruction custom:
                        if (!custom.keepWaiting)
                            continue;
                        c.Waiting = custom;
                        return;
                    case SceneManagement.AsyncOperation op:
                        if (op.isDone)
                            continue;
                        c.Waiting = op;
                        return;
                    case IEnumerator nested:
                        c.Stack.Push(nested);
                        continue;
                    default:
                        c.Waiting = NextFrame;
                        c.ResumeFrame = Time.frameCount + 1;
                        return;
                }
            }
        }
    }
}
