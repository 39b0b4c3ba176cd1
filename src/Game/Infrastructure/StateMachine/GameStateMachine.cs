/*
 * Switches between game states kept in a table keyed by type. Initialize, which Zenject calls at
 * startup, resolves each listed state once through GameStateFactory. Enter exits the current
 * state, makes the requested state current, and enters it. Tick, which Zenject calls every frame,
 * forwards to Update only when the current state implements IUpdateable.
 */
using System;
using System.Collections.Generic;
using Code.Infrastructure.States;
using Code.Infrastructure.States.StateInfrastructure;
using Zenject;

namespace Game.Infrastructure.StateMachine
{
    public class GameStateMachine : IInitializable, ITickable
    {
        private readonly GameStateFactory _gameStateFactory;

        /// <summary>
        /// Built once in Initialize; until then it is null, so Enter must not be called before
        /// Initialize.
        /// </summary>
        private Dictionary<Type, IGameStateExitable> _states;
        private IGameStateExitable _currentState;

        public GameStateMachine(GameStateFactory gameStateFactory)
        {
            _gameStateFactory = gameStateFactory;
        }

        public void Initialize()
        {
            // A state has to be listed here to be entered, and the same instance is used every
            // time it is entered.
            _states = new Dictionary<Type, IGameStateExitable>
            {
                [typeof(GameState.Bootstrap.BootstrapState)] =
                    _gameStateFactory.CreateState<GameState.Bootstrap.BootstrapState>(),
                [typeof(GameState.MainMenu.MainMenuState)] =
                    _gameStateFactory.CreateState<GameState.MainMenu.MainMenuState>(),
                [typeof(GameState.Bootstrap.InitGameplayState)] =
                    _gameStateFactory.CreateState<GameState.Bootstrap.InitGameplayState>(),
                [typeof(GameState.Loading.LoadingGameState)] =
                    _gameStateFactory.CreateState<GameState.Loading.LoadingGameState>(),

                [typeof(LoadingHomeScreenState)] =
                    _gameStateFactory.CreateState<LoadingHomeScreenState>(),

                [typeof(LongLoadingHomeScreenState)] =
                    _gameStateFactory.CreateState<LongLoadingHomeScreenState>(),


                [typeof(GameState.Bootstrap.PlacementCardState)] =
                    _gameStateFactory.CreateState<GameState.Bootstrap.PlacementCardState>(),

                [typeof(CalculateScoreState)] =
                    _gameStateFactory.CreateState<CalculateScoreState>(),

                [typeof(LoseGameState)] =
                    _gameStateFactory.CreateState<LoseGameState>(),

                [typeof(WinGameState)] =
                    _gameStateFactory.CreateState<WinGameState>(),

                [typeof(DialogState)] =
                    _gameStateFactory.CreateState<DialogState>(),

                [typeof(FinalDialogState)] =
                    _gameStateFactory.CreateState<FinalDialogState>(),
            }; 
        }

        public void Enter<TState>() where TState : class, IGameState
        {
            // Exit runs before the next state's Enter; on the first call there is no current state
            // to exit.
            _currentState?.Exit();
            TState state = GetState<TState>();
            // Set before Enter so that a state which switches again inside its own Enter, as
            // InitGameplayState does, is the one that gets exited.
            _currentState = state;
            state.Enter();
        }

        /// <summary>
        /// Same sequence as above, except the state receives the payload in Enter.
        /// </summary>
        public void Enter<TState, TPayload>(TPayload payload) where TState : class, IGameStatePayload<TPayload>
        {
            _currentState?.Exit();

            TState state = GetState<TState>();
            _currentState = state;
            state.Enter(payload);
        }

        /// <summary>
        /// Asking for a type that is not in the table throws KeyNotFoundException from the indexer.
        /// </summary>
        private TState GetState<TState>() where TState : class, IGameStateExitable =>
            _states[typeof(TState)] as TState;

        public void Tick()
        {
            // States that do not implement IUpdateable get no per-frame call.
            if (_currentState is IUpdateable updatable)
            {
                updatable.Update();
            }
        }
    }
}
