/*
 * Plays the home screen music, then has the scene loader hard-load the main menu scene and enter
 * MainMenuState when it reports completion.
 */
using Code.Infrastructure.Loading;
using Game.Extensions;
using Game.GameState.MainMenu;
using Game.Infrastructure.StateMachine;

namespace Code.Infrastructure.States
{
    /// <summary>
    /// Like LoadingHomeScreenState, but always reloads the main menu scene.
    /// </summary>
    public class LongLoadingHomeScreenState : IGameState, IGameStateExitable
    {
        private readonly GameStateMachine _gameStateMachine;
        private readonly ISceneLoader _sceneLoader;
        private readonly IAudioService _audioService;

        public LongLoadingHomeScreenState(GameStateMachine gameStateMachine, ISceneLoader sceneLoader,
            IAudioService audioService)
        {
            _gameStateMachine = gameStateMachine;
            _sceneLoader = sceneLoader;
            _audioService = audioService;
        }

        public void Enter()
        {
            _audioService.PlayHomeScreenMusic();
            // HardLoadScene in place of LoadScene is the only line that differs from
            // LoadingHomeScreenState. The method group leaves the state change to the loader's
            // callback.
            _sceneLoader.HardLoadScene(SceneNames.MainMenu, _gameStateMachine.Enter<MainMenuState>);
        }

        public void Exit()
        {
        }
    }
}
