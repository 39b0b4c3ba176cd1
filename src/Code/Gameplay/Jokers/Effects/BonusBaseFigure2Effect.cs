/*
 * Joker effect that adds the configured base bonus after a card row is scored, but only when the
 * row matched by figure. Subscribe stores the action service and registers a POST reaction to row
 * scoring. The handler later uses that stored service to queue a JokerActivateAction, so Subscribe
 * must run before any row is scored. Unsubscribe removes the same handler from whichever service
 * it is given.
 */
using Code.Gameplay.Actions;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Cards;
using UnityEngine;

namespace Code.Gameplay.Jokers.Effects
{
    /// <summary>
    /// Джокер1: Тренер Лошадей
    /// Если ряд совпал по фигуре, даёт бонус к базе из конфига джокера
    /// </summary>
    public class BonusBaseFigure2Effect : BaseJokerEffect
    {
        private readonly ICalculateScoreService _calculateScoreService;
        /// <summary>
        /// Set in Subscribe and read by the handler to queue the activation action.
        /// </summary>
        private IGameActionService _gameActionService;

        public override JokerTypeId Type => JokerTypeId.BonusBaseFigure2;

        public BonusBaseFigure2Effect(ICalculateScoreService calculateScoreService)
        {
            _calculateScoreService = calculateScoreService;
        }

        public override void Subscribe(IGameActionService gameActionService)
        {
            _gameActionService = gameActionService;
            _gameActionService.SubscribeReaction<CalculateScoreCardRowGameAction>(OnRowCalculated, ReactionTiming.POST);
            Debug.Log("BonusBaseFigure2Effect: Subscribed");
        }

        public override void Unsubscribe(IGameActionService gameActionService)
        {
            gameActionService.UnsubscribeReaction<CalculateScoreCardRowGameAction>(OnRowCalculated, ReactionTiming.POST);
            Debug.Log("BonusBaseFigure2Effect: Unsubscribed");
        }

        /// <summary>
        /// Rows of any other match type get nothing. For a figure row with BonusBaseScore 3, the
        /// base score rises by 3 and the queued action carries 3 and 0.
        /// </summary>
        private void OnRowCalculated(CalculateScoreCardRowGameAction action)
        {
            if (action.MatchType != RowMatchType.Figure)
                return;

            _calculateScoreService.AddBaseScore(Config.BonusBaseScore);
            Debug.Log($"BonusBaseFigure2Effect: +{Config.BonusBaseScore} base score (Figure row)");

            // Перформим действие джокера для анимации
            if (OwnerCard != null)
            {
                // The action is queued only when there is an owner card; the score bonus above is
                // applied either way.
                var jokerAction = new Code.Gameplay.Jokers.Actions.JokerActivateAction(
                    OwnerCard, 
                    "Джокер Фигуры", 
                    Config.BonusBaseScore, 
                    0);
                _gameActionService.AddReaction(jokerAction);
            }
        }
    }
}
