using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Code.Infrastructure;
using Zenject;

namespace Code.Gameplay.Actions
{
    /// <summary>
    /// Runs one action at a time as a coroutine: PRE subscribers and PreReactions, then the
    /// performer and PerformReactions, then POST subscribers and PostReactions. Each reaction runs
    /// the same flow, nested.
    /// </summary>
    public class GameActionService : IGameActionService
    {
        private readonly DiContainer _container;
        private readonly ICoroutineRunner _coroutineRunner;
        private readonly Dictionary<Type, Func<GameAction, IEnumerator>> _performers = new();
        private readonly Dictionary<(Type, ReactionTiming), List<Delegate>> _subscribers = new();
        /// <summary>
        /// The reaction list of the phase now running, where AddReaction puts new reactions.
        /// </summary>
        private List<GameAction> _reactions;

        public bool IsPerforming { get; private set; }

        public GameActionService(DiContainer container, ICoroutineRunner coroutineRunner)
        {
            _container = container;
            _coroutineRunner = coroutineRunner;
        }

        public void Perform(GameAction action, Action onPerformFinished = null)
        {
            if (IsPerforming)
                return;

            IsPerforming = true;
            _coroutineRunner.StartCoroutine(Flow(action, () =>
            {
                IsPerforming = false;
                onPerformFinished?.Invoke();
            }));
        }

        public void AddReaction(GameAction gameAction) => _reactions.Add(gameAction);

        public void AttachPerformer<TPerformer>() where TPerformer : class
        {
            TPerformer performer = _container.Resolve<TPerformer>();
            Type performerInterface = typeof(TPerformer).GetInterfaces()
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IGameActionPerformer<>));
            MethodInfo perform = performerInterface.GetMethod("Perform");

            _performers[performerInterface.GetGenericArguments()[0]] =
                action => (IEnumerator)perform.Invoke(performer, new object[] { action });
        }

        public void DetachPerformer<T>() where T : GameAction => _performers.Remove(typeof(T));

        public void SubscribeReaction<T>(Action<T> reaction, ReactionTiming timing) where T : GameAction
        {
            if (!_subscribers.TryGetValue((typeof(T), timing), out List<Delegate> subscribers))
            {
                subscribers = new List<Delegate>();
                _subscribers[(typeof(T), timing)] = subscribers;
            }

            subscribers.Add(reaction);
        }

        public void UnsubscribeReaction<T>(Action<T> reaction, ReactionTiming timing) where T : GameAction
        {
            if (_subscribers.TryGetValue((typeof(T), timing), out List<Delegate> subscribers))
                subscribers.Remove(reaction);
        }

        private IEnumerator Flow(GameAction action, Action onFlowFinished = null)
        {
            _reactions = action.PreReactions;
            PerformSubscribers(action, ReactionTiming.PRE);
            yield return PerformReactions(action.PreReactions);

            _reactions = action.PerformReactions;
            if (_performers.TryGetValue(action.GetType(), out Func<GameAction, IEnumerator> performer))
                yield return performer(action);
            yield return PerformReactions(action.PerformReactions);

            _reactions = action.PostReactions;
            PerformSubscribers(action, ReactionTiming.POST);
            yield return PerformReactions(action.PostReactions);

            onFlowFinished?.Invoke();
        }

        private void PerformSubscribers(GameAction action, ReactionTiming timing)
        {
            if (!_subscribers.TryGetValue((action.GetType(), timing), out List<Delegate> subscribers))
                return;

            // A copy, since a subscriber may subscribe or unsubscribe while the list is walked.
            foreach (Delegate subscriber in subscribers.ToList())
                subscriber.DynamicInvoke(action);
        }

        private IEnumerator PerformReactions(List<GameAction> reactions)
        {
            for (int i = 0; i < reactions.Count; i++)
            {
                yield return Flow(reactions[i]);
                // A nested flow moved the current list to its own phases; this phase resumes here.
                _reactions = reactions;
            }
        }
    }
}
