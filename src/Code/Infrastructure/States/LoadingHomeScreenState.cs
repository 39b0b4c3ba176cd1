/*
 * Starts the home screen music, then asks the scene loader for the main menu scene and enters
 * MainMenuState once the loader calls back.
 */
using Code.Infrastructure.Loading;
using Game.Extensions;
using Game.GameState.MainMenu;
using Game.Infrastructure.StateMachine;

namespace Code.Infrastructure.States
{
    /// <summary>
    /// Starts the home screen music and opens the main menu, unless it is already the active scene.
    /// </summary>
    public class LoadingHomeScreenState : IGameState, IGameStateExitable
    {
        private readonly GameStateMachine _gameStateMachine;
        private readonly ISceneLoader _sceneLoader;
        private readonly IAudioService _audioService;

        public LoadingHomeScreenState(GameStateMachine gameStateMachine, ISceneLoader sceneLoader,
            IAudioService audioService)
        {
            _gameStateMachine = gameStateMachine;
            _sceneLoader = sceneLoader;
            _audioService = audioService;
        }

        public void Enter()
        {
            _audioService.PlayHomeScreenMusic();
            // The method group delays the state change: MainMenuState is entered only when
            // LoadScene invokes the callback, not during this Enter.
            _sceneLoader.LoadScene(SceneNames.MainMenu, _gameStateMachine.Enter<MainMenuState>);
        }

        public void Exit()
        {
        }
    }
}
