/*
 * Builds states by resolving them from the Zenject container, which supplies their constructor
 * dependencies.
 */
using Zenject;

namespace Game.Infrastructure.StateMachine
{
    public class GameStateFactory
    {
        private readonly DiContainer _container;

        public GameStateFactory(DiContainer container)
        {
            _container = container;
        }

        public T CreateState<T>() where T : IGameStateExitable =>
            _container.Resolve<T>();
    }
}
