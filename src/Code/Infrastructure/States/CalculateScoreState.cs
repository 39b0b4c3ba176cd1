using System.Collections.Generic;
using System.Linq;
using Code.Gameplay;
using Code.Gameplay.Actions;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Cards.Services;
using Code.Gameplay.Enemy.Actions;
using Code.Gameplay.Enemy.Performers;
using Code.Gameplay.Enemy.Systems;
using Code.Gameplay.Hint;
using Code.Gameplay.Jokers.Actions;
using Code.Gameplay.Levels;
using Code.Gameplay.Levels.Config;
using Code.Gameplay.Street.Behaviours;
using Game.Infrastructure.StateMachine;
using UnityEngine;

namespace Code.Infrastructure.States
{
    /// <summary>
    /// Scores the table one action at a time: each playing card, then each matching row, then the
    /// total. Below the target the run is lost; otherwise the bus drives on to the next station.
    /// </summary>
    public class CalculateScoreState : IGameState, IGameStateExitable
    {
        private readonly GameStateMachine _gameStateMachine;
        private readonly IGameActionService _gameActionService;
        private readonly ICalculateScoreService _calculateScoreService;
        private readonly IGameplayProvider _gameplayProvider;
        private readonly ILevelService _levelService;
        private readonly ITransferCardService _transferCardService;
        private readonly IEnemyReactionSystem _enemyReactionSystem;
        private readonly IHintService _hintService;
        private readonly ICoroutineRunner _coroutineRunner;

        private Queue<GameAction> _actions;

        public CalculateScoreState(GameStateMachine gameStateMachine, IGameActionService gameActionService,
            ICalculateScoreService calculateScoreService, IGameplayProvider gameplayProvider,
            ILevelService levelService, ITransferCardService transferCardService,
            IEnemyReactionSystem enemyReactionSystem, IHintService hintService, ICoroutineRunner coroutineRunner)
        {
            _gameStateMachine = gameStateMachine;
            _gameActionService = gameActionService;
            _calculateScoreService = calculateScoreService;
            _gameplayProvider = gameplayProvider;
            _levelService = levelService;
            _transferCardService = transferCardService;
            _enemyReactionSystem = enemyReactionSystem;
            _hintService = hintService;
            _coroutineRunner = coroutineRunner;
        }

        public void Enter()
        {
            _gameplayProvider.GetStationPlane().Hide();
            _calculateScoreService.ResetScore();
            Card.ResetScorePitch();

            _gameActionService.AttachPerformer<CalculateScoreCardGameActionPerformer>();
            _gameActionService.AttachPerformer<CalculateScoreCardRowGameActionPerformer>();
            _gameActionService.AttachPerformer<CalculateScoreGameActionPerformer>();
            _gameActionService.AttachPerformer<EnemyMiniGamePerformer>();
            _gameActionService.AttachPerformer<JokerActivatePerformer>();
            _enemyReactionSystem.Subscribe();

            _actions = CreateActions();
            PerformNextAction();
        }

        public void Exit()
        {
            _gameActionService.DetachPerformer<CalculateScoreCardGameAction>();
            _gameActionService.DetachPerformer<CalculateScoreCardRowGameAction>();
            _gameActionService.DetachPerformer<CalculateScoreGameAction>();
            _gameActionService.DetachPerformer<EnemyMiniGameAction>();
            _gameActionService.DetachPerformer<JokerActivateAction>();
            _enemyReactionSystem.Unsubscribe();
            _hintService.HideHint();
        }

        private Queue<GameAction> CreateActions()
        {
            var actions = new Queue<GameAction>();
            List<(Card card, Vector2Int position)> playingCards = _gameplayProvider.GetPlayingCellGroup()
                .GetAllCardsWithPositions()
                .Where(pair => pair.Item1.IsPlayingCard())
                .ToList();

            foreach ((Card card, Vector2Int _) in playingCards)
                actions.Enqueue(new CalculateScoreCardGameAction(card));

            // A row scores once for each attribute that all of its cards share.
            foreach (var row in playingCards.GroupBy(pair => pair.position.y).OrderBy(group => group.Key))
            {
                List<Card> cards = row.Select(pair => pair.card).ToList();
                if (cards.Count < 2)
                    continue;

                List<PlayingCardData> data = cards.Select(card => (PlayingCardData)card.GetCardData()).ToList();
                if (data.All(d => d.Nominal == data[0].Nominal))
                    actions.Enqueue(new CalculateScoreCardRowGameAction(cards, RowMatchType.Number));
                if (data.All(d => d.Color == data[0].Color))
                    actions.Enqueue(new CalculateScoreCardRowGameAction(cards, RowMatchType.Color));
                if (data.All(d => d.Figure == data[0].Figure))
                    actions.Enqueue(new CalculateScoreCardRowGameAction(cards, RowMatchType.Figure));
            }

            actions.Enqueue(_calculateScoreService.CreateScoreAction());
            return actions;
        }

        /// <summary>
        /// Each action starts only when the previous one has finished with all its reactions.
        /// </summary>
        private void PerformNextAction()
        {
            if (_actions.Count > 0)
            {
                _gameActionService.Perform(_actions.Dequeue(), PerformNextAction);
                return;
            }

            FinishCalculation();
        }

        private void FinishCalculation()
        {
            _calculateScoreService.FinalizeScore();
            int targetScore = _levelService.GetTargetScore();
            Debug.Log($"CalculateScoreState: total score {_calculateScoreService.TotalScore}, target {targetScore}");

            if (_calculateScoreService.TotalScore < targetScore)
            {
                _gameStateMachine.Enter<LoseGameState>();
                return;
            }

            // The passengers leave the bus at the station.
            foreach ((Card card, Vector2Int _) in _gameplayProvider.GetPlayingCellGroup().GetAllCardsWithPositions())
            {
                if (card.IsPlayingCard())
                    _transferCardService.DestroyCard(card);
            }

            _levelService.IncNumberLevel();
            if (_levelService.IsLastLevel())
            {
                _gameStateMachine.Enter<FinalDialogState>();
                return;
            }

            NextStationSign nextStationSign = _gameplayProvider.GetNextStationSign();
            StreetView streetView = _gameplayProvider.GetStreetView();
            nextStationSign.Hide();
            streetView.StartScrolling();

            // The bus drives for two seconds, then the sign shows the new station.
            _coroutineRunner.DelayRun(2f, () =>
            {
                LevelData levelData = _levelService.GetCurrentLevelData();
                nextStationSign.UpdateInfo(levelData.NameStation, levelData.TargetScore);
                nextStationSign.Show();
                streetView.StopScrolling();
                _gameStateMachine.Enter<DialogState>();
            });
        }
    }
}
