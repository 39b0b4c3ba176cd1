/*
 * Runs the loading screen as a coroutine. It fakes a short ramp to 20% progress, runs each queued
 * task in turn with the tasks sharing the remaining 80%, then ramps to 100% and enters
 * LoadingHomeScreenState. A task reports failure through the callback it receives; this stops the
 * queue and leaves the machine in this state. LoadingTask wraps a delegate that builds a coroutine
 * and turns its exceptions into IsSuccessful and ErrorMessage. LoadingTaskException carries a
 * message together with a criticality flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Code.Gameplay.Windows;
using Code.Infrastructure;
using Code.Infrastructure.Loading;
using Game.Infrastructure.StateMachine;
using UnityEngine;

namespace Game.GameState.Loading
{
    public class LoadingGameState : IGameState, IGameStateExitable
    {
        private readonly ISceneLoader _sceneLoaderService;
        private readonly GameStateMachine _gameStateMachine;
        private readonly ICoroutineRunner _coroutineRunner;
        private readonly IAudioService _audioService;
        private readonly IWindowService _windowService;
        
        /// <summary>
        /// Set by a task's failure callback and checked before the next task starts.
        /// </summary>
        private bool _criticalErrorOccurred;
        /// <summary>
        /// Each entry receives a 0–1 progress callback and a failure callback, and returns the
        /// coroutine to run.
        /// </summary>
        private readonly List<Func<Action<float>, Action, IEnumerator>> _tasks = new();
        private Coroutine _startLoadCoroutine;

        public LoadingGameState(GameStateMachine gameStateMachine, ISceneLoader sceneLoaderService,
            ICoroutineRunner coroutineRunner, IAudioService audioService, IWindowService windowService)
        {
            _sceneLoaderService = sceneLoaderService;
            _gameStateMachine = gameStateMachine;
            _coroutineRunner = coroutineRunner;
            _audioService = audioService;
            _windowService = windowService;
        }

        public void Enter()
        {
            // The list is emptied on every entry. When it is empty, LoadAll goes from the 20% ramp
            // straight to the final ramp.
            _tasks.Clear();
            _audioService.Init();
            // With a null progress callback every progress report below does nothing, but the
            // timed waits still happen.
            _startLoadCoroutine = _coroutineRunner.StartCoroutine(LoadAll(null));
        }
        
        private IEnumerator LoadAll(Action<float> progress)
        {
            _criticalErrorOccurred = false;
            var currentProgress = 0f;
            progress?.Invoke(currentProgress);

            // Adds 0.05–0.1 per step, capped at 0.2, with 0.1 s between steps, so this phase takes
            // two to four steps.
            while (currentProgress < 0.2f)
            {
                currentProgress += UnityEngine.Random.Range(0.05f, 0.1f);
                currentProgress = Mathf.Min(currentProgress, 0.2f);
                progress?.Invoke(currentProgress);
                yield return new WaitForSeconds(0.1f);
            }

            var totalTasks = _tasks.Count;
            // Each task gets an equal slice: with 4 tasks each slice is 0.2, so the second task
            // covers 0.4–0.6. With no tasks the float division gives infinity, but the loop never
            // runs, so the value is not used.
            var progressPerTask = 0.8f / totalTasks;
            var baseProgress = 0.2f;

            Action onTaskFailed = () => { _criticalErrorOccurred = true; };

            for (var i = 0; i < _tasks.Count; i++)
            {
                // Checked before a task starts, so a task that fails still runs to its end and
                // only the tasks after it are skipped.
                if (_criticalErrorOccurred)
                    yield break;

                // Declared inside the loop so each progress lambda captures its own task's start.
                // For example, the second of 4 tasks reporting 0.5 gives 0.4 + 0.5 × 0.2 = 0.5
                // overall.
                var taskStartProgress = baseProgress;
                var taskEndProgress = baseProgress + progressPerTask;

                // Yielding the nested coroutine waits for this task to finish before the next one
                // starts.
                yield return _coroutineRunner.StartCoroutine(_tasks[i](taskProgress =>
                {
                    var overallProgress = taskStartProgress + taskProgress * progressPerTask;
                    progress?.Invoke(overallProgress);
                }, onTaskFailed));

                baseProgress = taskEndProgress;
                progress?.Invoke(baseProgress);
            }

            // On failure the coroutine simply ends, with no final ramp and no state change.
            if (!_criticalErrorOccurred)
            {
                // Steps by 0.05 every 0.1 s, so going from 0.2 to 1 takes 16 steps, about 1.6 s.
                while (baseProgress < 1f)
                {
                    baseProgress = Mathf.Min(baseProgress + 0.05f, 1f);
                    progress?.Invoke(baseProgress);
                    yield return new WaitForSeconds(0.1f);
                }

                _gameStateMachine.Enter<Code.Infrastructure.States.LoadingHomeScreenState>();
            }
        }

        /// <summary>
        /// Steps through an ILoadingTask inline and maps its 0–1 progress into the range
        /// baseProgress to baseProgress + taskWeight. For example, base 0.2, weight 0.4 and partial
        /// 0.5 report 0.4. After the task ends, a failed task is turned into a LoadingTaskException
        /// that carries the task's message and IsCritical.
        /// </summary>
        private IEnumerator ExecuteTaskSequentially(ILoadingTask task, Action<float> progress, float baseProgress,
            float taskWeight)
        {
            float taskProgress = 0;

            var enumerator = task.Execute(partialProgress =>
            {
                taskProgress = partialProgress;
                progress?.Invoke(baseProgress + taskProgress * taskWeight);
            });

            while (enumerator.MoveNext())
            {
                yield return enumerator.Current;
            }

            if (!task.IsSuccessful)
            {
                throw new LoadingTaskException(task.ErrorMessage, task.IsCritical);
            }
        }

        /// <summary>
        /// There is nothing to release here; a load coroutine that is still running is not stopped.
        /// </summary>
        public void Exit()
        {
        }
    }

    /// <summary>
    /// Adapts a delegate that builds a coroutine to ILoadingTask, recording any failure in
    /// properties instead of letting exceptions escape.
    /// </summary>
    public class LoadingTask : ILoadingTask
    {
        private readonly Func<Action<float>, IEnumerator> _taskAction;

        public string Name { get; }
        public bool IsCritical { get; }
        public bool IsSuccessful { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// A task is non-critical unless isCritical is passed.
        /// </summary>
        public LoadingTask(string name, Func<Action<float>, IEnumerator> taskAction, bool isCritical = false)
        {
            Name = name;
            _taskAction = taskAction;
            IsCritical = isCritical;
            IsSuccessful = true; // Предполагаем успешное выполнение пока не будет ошибки
            ErrorMessage = null;
        }

        public IEnumerator Execute(Action<float> progress)
        {
            Exception thrownException = null;
            IEnumerator enumerator = null;

            // Also catches exceptions thrown while the enumerator is being built, so a failure
            // before the first step is recorded as well.
            try
            {
                enumerator = _taskAction(progress);
            }
            catch (Exception ex)
            {
                thrownException = ex;
            }

            if (thrownException != null)
            {
                HandleException(thrownException);
                yield break;
            }

            while (true)
            {
                bool moveNext;
                // C# does not allow yield return inside a try block that has a catch, so only
                // MoveNext is wrapped and Current is yielded outside it. An exception in any step
                // ends the task.
                try
                {
                    moveNext = enumerator.MoveNext();
                }
                catch (Exception ex)
                {
                    HandleException(ex);
                    yield break;
                }

                if (!moveNext)
                    break;

                yield return enumerator.Current;
            }

            // Reached only when the enumerator ran to completion without throwing.
            IsSuccessful = true;
        }

        private void HandleException(Exception ex)
        {
            IsSuccessful = false;

            // A LoadingTaskException keeps its own message. Any other exception gets a generic
            // message that names the task, and is logged with Debug.LogException.
            if (ex is LoadingTaskException loadingEx)
            {
                ErrorMessage = loadingEx.Message;
            }
            else
            {
                ErrorMessage = $"Неизвестная ошибка при выполнении {Name}";
                Debug.LogException(ex);
            }
        }
    }

    /// <summary>
    /// Adds a flag saying whether the failure is critical to the message and the optional inner
    /// exception.
    /// </summary>
    public class LoadingTaskException : Exception
    {
        public bool IsCritical { get; }

        public LoadingTaskException(string message, bool isCritical, Exception innerException = null)
            : base(message, innerException)
        {
            IsCritical = isCritical;
        }
    }
}
