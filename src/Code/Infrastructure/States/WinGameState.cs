/*
 * Shows the win window and waits for its restart button. On a click the window hides first. Its
 * hide callback resets the run (joker effect subscriptions, coins, mini-game count) and hard-loads
 * the Gameplay scene. InitGameplayState is entered once loading completes. Apart from the window
 * type, the steps match LoseGameState.
 */
using Code.Gameplay;
using Code.Gameplay.Coins;
using Code.Gameplay.Jokers;
using Code.Gameplay.Lose.Behaviours;
using Code.Infrastructure.Loading;
using Game.Extensions;
using Game.GameState.Bootstrap;
using Game.Infrastructure.StateMachine;

namespace Code.Infrastructure.States
{
    /// <summary>
    /// Shows the win window. Restart clears the run and reloads the Gameplay scene for a new one.
    /// </summary>
    public class WinGameState : IGameState, IGameStateExitable
    {
        private readonly GameStateMachine _gameStateMachine;
        private readonly IGameplayProvider _gameplayProvider;
        private readonly ISceneLoader _sceneLoader;
        private readonly IJokerEffectService _jokerEffectService;
        private readonly ICoinService _coinService;
        /// <summary>
        /// Set in Enter and read by Exit, so Exit needs Enter to have run first. The handler is
        /// removed from this same instance.
        /// </summary>
        private WinWindow _winWindow;

        public WinGameState(GameStateMachine gameStateMachine, IGameplayProvider gameplayProvider,
            ISceneLoader sceneLoader, IJokerEffectService jokerEffectService, ICoinService coinService)
        {
            _gameStateMachine = gameStateMachine;
            _gameplayProvider = gameplayProvider;
            _sceneLoader = sceneLoader;
            _jokerEffectService = jokerEffectService;
            _coinService = coinService;
        }

        public void Enter()
        {
            _winWindow = _gameplayProvider.GetWinWindow();
            _winWindow.Show();
            _winWindow.OnRestartClicked += OnRestartClicked;
        }

        private void OnRestartClicked()
        {
            _winWindow.Hide(() =>
            {
                // These resets run only after the hide has finished, and before the Gameplay scene
                // is reloaded.
                _jokerEffectService.UnsubscribeAll();
                _coinService.Reset();
                _gameplayProvider.ResetMiniGameCount();
                // The lambda defers Enter<InitGameplayState> until HardLoadScene reports that the
                // scene has loaded.
                _sceneLoader.HardLoadScene(SceneNames.Gameplay, () => _gameStateMachine.Enter<InitGameplayState>());
            });
        }

        public void Exit()
        {
            _winWindow.OnRestartClicked -= OnRestartClicked;
        }
    }
}
