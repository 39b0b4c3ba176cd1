/*
 * Each test builds a GameActionService on its own Zenject container, subscribes logging PRE and
 * POST reactions for two action types, attaches one performer, then runs actions and compares the
 * shared log with the expected order. Service() must come first in every test, because it boots
 * the host and registers the reactions and the performer. The subscriber lambdas and RootPerformer
 * all write into the same _log list. Nested reactions added inside a reaction or a perform run in
 * full before the outer flow goes on.
 */
using System.Collections;
using System.Collections.Generic;
using Code.Gameplay.Actions;
using Code.Infrastructure;
using Xunit;
using Zenject;

namespace Tests
{
    /// <summary>GameActionService's flow: PRE subscribers, performer, POST subscribers, each with its reactions, nested.</summary>
    public class ActionTests : GameTest
    {
        /// <summary>
        /// A marker with no data; the subscribers and the performer pick it out by its type alone.
        /// </summary>
        private class Root : GameAction { }

        private class Step : GameAction
        {
            /// <summary>
            /// Lets the log tell the nested steps a, b, b1 and c apart, since they share one
            /// subscription pair.
            /// </summary>
            public readonly string Name;
            public Step(string name) => Name = name;
        }

        /// <summary>Spans a frame, then adds a reaction (with a nested one) to the perform phase.</summary>
        private class RootPerformer : IGameActionPerformer<Root>
        {
            private readonly List<string> _log;
            private readonly IGameActionService _service;

            /// <summary>
            /// Zenject builds this: WithArguments supplies the log list, and the container's
            /// IGameActionService binding supplies the service.
            /// </summary>
            public RootPerformer(List<string> log, IGameActionService service)
            {
                _log = log;
                _service = service;
            }

            public IEnumerator Perform(Root action)
            {
                _log.Add("perform root");
                // Makes the perform phase last past one frame, so IsPerforming is still true after
                // Perform returns.
                yield return null;
                // Added during perform, this step and its post reaction b1 are logged after
                // "perform root" and before "post root".
                _service.AddReaction(new Step("b") { PostReactions = { new Step("b1") } });
            }
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with an empty log.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        private GameActionService Service()
        {
            Boot();
            var container = new DiContainer();
            var service = new GameActionService(container, Resolve<ICoroutineRunner>());
            // The performer's constructor needs the service, so the service is bound into the
            // container before the performer is attached.
            container.Bind<IGameActionService>().FromInstance(service);
            container.Bind<RootPerformer>().AsSingle().WithArguments(_log);
            service.SubscribeReaction<Root>(_ => { _log.Add("pre root"); service.AddReaction(new Step("a")); }, ReactionTiming.PRE);
            service.SubscribeReaction<Root>(_ => { _log.Add("post root"); service.AddReaction(new Step("c")); }, ReactionTiming.POST);
            service.SubscribeReaction<Step>(s => _log.Add("pre " + s.Name), ReactionTiming.PRE);
            service.SubscribeReaction<Step>(s => _log.Add("post " + s.Name), ReactionTiming.POST);
            service.AttachPerformer<RootPerformer>();
            return service;
        }

        [Fact]
        public void FlowRunsPreThenPerformerThenPostWithNestedReactions()
        {
            GameActionService service = Service();
            bool finished = false;

            service.Perform(new Root(), () => finished = true);
            // Called while the first run is still in progress; the expected log holds the entries
            // of only one run.
            service.Perform(new Root());
            Assert.True(service.IsPerforming);
            // Gives the coroutine time to pass its yield and finish every reaction.
            Host.Wait(0.1f);

            Assert.False(service.IsPerforming);
            Assert.True(finished);
            Assert.Equal(new[]
            {
                "pre root", "pre a", "post a", "perform root", "pre b", "post b", "pre b1", "post b1",
                "post root", "pre c", "post c",
            }, _log);
        }

        [Fact]
        public void DetachedPerformerIsSkipped()
        {
            GameActionService service = Service();
            // With no performer, the expected log drops "perform root" and everything that b
            // added.
            service.DetachPerformer<Root>();

            service.Perform(new Root());
            Host.Frame();

            Assert.False(service.IsPerforming);
            Assert.Equal(new[] { "pre root", "pre a", "post a", "post root", "pre c", "post c" }, _log);
        }
    }
}
