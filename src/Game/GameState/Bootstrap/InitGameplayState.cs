/*
 * Prepares a new run once the gameplay scene has loaded. It selects level 0, shows that level's
 * station name and target score on the sign if the scene has one, and puts four joker cards into
 * the joker holder. It then moves the state machine to DialogState.
 */
using Code.Gameplay;
using Code.Gameplay.Actions;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Configs;
using Code.Gameplay.Cards.Factory;
using Code.Gameplay.Holder.Behaviours;
using Code.Gameplay.Levels;
using Code.Gameplay.StaticData;
using Code.Infrastructure.Loading;
using Code.Infrastructure.States;
using Game.GameState.MainMenu;
using Game.Infrastructure.Services;
using Game.Infrastructure.Services.Translate;
using Game.Infrastructure.StateMachine;
using UnityEngine;

namespace Game.GameState.Bootstrap
{
    public class InitGameplayState : IGameState, IGameStateExitable
    {
        private readonly GameStateMachine _gameStateMachine;
        private readonly SaveLoadService _saveLoadService;
        private readonly TranslateService _translateService;
        private readonly ISceneLoader _sceneLoaderService;
        private readonly IStaticDataService _staticDataService;
        private readonly ISceneLoader _sceneLoader;
        private readonly ICardFactory _cardFactory;
        private readonly IGameplayProvider _gameplayProvider;
        private readonly IGameActionService _gameActionService;
        private readonly ILevelService _levelService;

        public InitGameplayState(GameStateMachine gameStateMachine, SaveLoadService saveLoadService,
            TranslateService translateService, ISceneLoader sceneLoaderService, IStaticDataService staticDataService,
            ISceneLoader sceneLoader, ICardFactory cardFactory, IGameplayProvider gameplayProvider,
            IGameActionService gameActionService, ILevelService levelService)
        {
            _gameStateMachine = gameStateMachine;
            _saveLoadService = saveLoadService;
            _translateService = translateService;
            _sceneLoaderService = sceneLoaderService;
            _staticDataService = staticDataService;
            _sceneLoader = sceneLoader;
            _cardFactory = cardFactory;
            _gameplayProvider = gameplayProvider;
            _gameActionService = gameActionService;
            _levelService = levelService;
        }

        public void Enter()
        {
            // Resets to the first level every time gameplay starts, so GetCurrentLevelData below
            // reads the data for level 0.
            _levelService.SetNumberLevel(0);

            var nextStationSign = _gameplayProvider.GetNextStationSign();
            // The sign is optional; if it is absent, the level data is not fetched at all.
            if (nextStationSign != null)
            {
                var levelData = _levelService.GetCurrentLevelData();
                nextStationSign.UpdateInfo(levelData.NameStation, levelData.TargetScore);
            }

            // Jokers are created before the switch to DialogState, so they already exist when that
            // state starts.
            CreateAllJokers();
            // The state machine calls Exit on this state before DialogState.Enter runs.
            _gameStateMachine.Enter<DialogState>();
        }

        public void Exit()
        {
        }

        /// <summary>
        /// Adds one joker of each listed type to the same holder, in this fixed order. Editing this
        /// list changes the starting set of jokers.
        /// </summary>
        private void CreateAllJokers()
        {
            var jokerHolder = _gameplayProvider.GetJokerCardHolder();
            CreateJoker(jokerHolder, JokerTypeId.BonusBaseFigure2);
            CreateJoker(jokerHolder, JokerTypeId.BonusMultPerRed);
            CreateJoker(jokerHolder, JokerTypeId.BonusBasePerEnemy);
            CreateJoker(jokerHolder, JokerTypeId.BonusBasePerEdge);
        }

        private void CreateJoker(CardHolder jokerHolder, JokerTypeId jokerTypeId)
        {
            JokerConfig config = _staticDataService.GetJokerConfig(jokerTypeId);
            // The card's price comes from the static joker config for its type.
            var data = new JokerCardData(jokerTypeId, config.Price);

            _cardFactory.Create(jokerHolder, data);
        }
    }
}
