/*
 * Joker effect that adds +10 to the base score for every scored card whose figure is 5. It reacts
 * after each single-card score calculation and ignores cards whose data is not PlayingCardData.
 * When an owner card is set, it also queues a JokerActivateAction through the service stored in
 * Subscribe.
 */
using Code.Gameplay.Actions;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Cards;
using UnityEngine;

namespace Code.Gameplay.Jokers.Effects
{
    /// <summary>
    /// Джокер 3: Уничтожитель Зайцев
    /// При добавлении карты фигуры 5 (враг) даёт +10 к базе
    /// </summary>
    public class BonusBasePerEnemyEffect : BaseJokerEffect
    {
        /// <summary>
        /// This figure value triggers the bonus. PlayingCardConfig limits figures to 1..5, so it is
        /// the top of that range.
        /// </summary>
        private const int EnemyFigure = 5;
        private const int BaseBonusPerEnemy = 10;

        private readonly ICalculateScoreService _calculateScoreService;
        private IGameActionService _gameActionService;

        public override JokerTypeId Type => JokerTypeId.BonusBasePerEnemy;

        public BonusBasePerEnemyEffect(ICalculateScoreService calculateScoreService)
        {
            _calculateScoreService = calculateScoreService;
        }

        /// <summary>
        /// Must run before scoring starts, because the handler queues its action on the service
        /// stored here.
        /// </summary>
        public override void Subscribe(IGameActionService gameActionService)
        {
            _gameActionService = gameActionService;
            _gameActionService.SubscribeReaction<CalculateScoreCardGameAction>(OnCardCalculated, ReactionTiming.POST);
            Debug.Log("BonusBasePerEnemyEffect: Subscribed");
        }

        public override void Unsubscribe(IGameActionService gameActionService)
        {
            gameActionService.UnsubscribeReaction<CalculateScoreCardGameAction>(OnCardCalculated, ReactionTiming.POST);
            Debug.Log("BonusBasePerEnemyEffect: Unsubscribed");
        }

        private void OnCardCalculated(CalculateScoreCardGameAction action)
        {
            // The as-cast yields null for any other kind of card data, which ends the handler with
            // no bonus.
            var cardData = action.Card.GetCardData() as PlayingCardData;
            if (cardData == null)
                return;

            // Each matching card fires this handler on its own, so three scored cards with figure
            // 5 give +30 base in total.
            if (cardData.Figure == EnemyFigure)
            {
                _calculateScoreService.AddBaseScore(BaseBonusPerEnemy);
                Debug.Log($"BonusBasePerEnemyEffect: +{BaseBonusPerEnemy} base score (enemy card)");

                // Перформим действие джокера для анимации
                if (OwnerCard != null)
                {
                    var jokerAction = new Code.Gameplay.Jokers.Actions.JokerActivateAction(
                        OwnerCard, 
                        "Джокер Зайцев", 
                        BaseBonusPerEnemy, 
                        0);
                    _gameActionService.AddReaction(jokerAction);
                }
            }
        }
    }
}
