/*
 * Handles the main menu. While the state is active, the Play button loads the gameplay scene and
 * then enters InitGameplayState; leaving the state unhooks the button and stops the music.
 */
using Code.Infrastructure.Loading;
using Code.MainMenu;
using Game.Extensions;
using Game.GameState.Bootstrap;
using Game.Infrastructure.StateMachine;

namespace Game.GameState.MainMenu
{
    public class MainMenuState : IGameState, IGameStateExitable
    {
        private readonly GameStateMachine _gameStateMachine;
        private readonly ISceneLoader _sceneLoaderService;
        private readonly IAudioService _audioService;
        private readonly IMainMenuProvider _mainMenuProvider;
        private readonly ISceneLoader _sceneLoader;

        public MainMenuState(GameStateMachine gameStateMachine, ISceneLoader sceneLoaderService,
            IAudioService audioService, IMainMenuProvider mainMenuProvider, ISceneLoader sceneLoader)
        {
            _gameStateMachine = gameStateMachine;
            _sceneLoaderService = sceneLoaderService;
            _audioService = audioService;
            _mainMenuProvider = mainMenuProvider;
            _sceneLoader = sceneLoader;
        }

        public void Enter()
        {
            // Paired with RemoveListener in Exit, so entering the menu again does not add a second
            // handler.
            _mainMenuProvider.PlayButton.onClick.AddListener(OnClickButtonPlay);
        }

        private void OnClickButtonPlay()
        { 
            // The state change happens inside the load callback, and entering the new state calls
            // Exit on this one first.
            _sceneLoader.LoadScene(SceneNames.Gameplay, () =>
            {
                _gameStateMachine.Enter<InitGameplayState>();
            });
        }

        public void Exit()
        {
            _mainMenuProvider.PlayButton.onClick.RemoveListener(OnClickButtonPlay);
            _audioService.StopMusic();
        }
    }
}
