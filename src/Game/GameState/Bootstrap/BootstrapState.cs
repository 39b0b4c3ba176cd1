/*
 * Runs at startup: it loads the saved user data, initialises translations from that data, and then
 * loads the main menu scene with MainMenuState as the next state.
 */
using Code.Gameplay.StaticData;
using Code.Infrastructure.Loading;
using Game.Extensions;
using Game.GameState.MainMenu;
using Game.Infrastructure.Services;
using Game.Infrastructure.Services.Translate;
using Game.Infrastructure.StateMachine;

namespace Game.GameState.Bootstrap
{
    public class BootstrapState : IGameState, IGameStateExitable
    {
        private GameStateMachine _gameStateMachine;
        private readonly SaveLoadService _saveLoadService;
        private readonly TranslateService _translateService;
        private readonly ISceneLoader _sceneLoaderService;
        private readonly IStaticDataService _staticDataService;
        private readonly ISceneLoader _sceneLoader;

        public BootstrapState(GameStateMachine gameStateMachine, SaveLoadService saveLoadService, 
            TranslateService translateService, ISceneLoader sceneLoaderService, IStaticDataService staticDataService, ISceneLoader sceneLoader)
        {
            _gameStateMachine = gameStateMachine;
            _saveLoadService = saveLoadService;
            _translateService = translateService;
            _sceneLoaderService = sceneLoaderService;
            _staticDataService = staticDataService;
            _sceneLoader = sceneLoader;
        }

        public void Enter()
        {
            // Has to run first, because TranslateService reads the language index from
            // SaveLoadService.UserData and may save it back.
            _saveLoadService.Load();
            _translateService.Init();
            // Entering MainMenuState is passed as the completion callback of the scene load and is
            // not called directly here.
            _sceneLoader.LoadScene(SceneNames.MainMenu, _gameStateMachine.Enter<MainMenu.MainMenuState>);
        }

        /// <summary>
        /// There is nothing to release; the method exists to satisfy IGameStateExitable.
        /// </summary>
        public void Exit()
        {
        }
    }
}
