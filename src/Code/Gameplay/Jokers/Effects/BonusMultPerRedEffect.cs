/*
 * Joker effect that adds a fixed mult bonus for each scored playing card whose Color equals
 * RedColor. It listens for POST reactions to card score actions. The bonus is applied right away,
 * while a JokerActivateAction is queued for the animation and hint. Subscribe must run first, and
 * the service passed to it is kept for queueing those reactions.
 */
using Code.Gameplay.Actions;
using Code.Gameplay.Cards;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Jokers.Actions;
using UnityEngine;

namespace Code.Gameplay.Jokers.Effects
{
    /// <summary>
    /// Эффект джокера BonusMultPerRed: +5 мульт за каждую красную карту
    /// </summary>
    public class BonusMultPerRedEffect : BaseJokerEffect
    {
        private const int RedColor = 1;
        private const int MultBonusPerRed = 5;

        private readonly ICalculateScoreService _calculateScoreService;
        /// <summary>
        /// Set in Subscribe; OnCardCalculated relies on it to queue the activation action.
        /// </summary>
        private IGameActionService _gameActionService;

        public override JokerTypeId Type => JokerTypeId.BonusMultPerRed;

        public BonusMultPerRedEffect(ICalculateScoreService calculateScoreService)
        {
            _calculateScoreService = calculateScoreService;
        }

        public override void Subscribe(IGameActionService gameActionService)
        {
            _gameActionService = gameActionService;
            _gameActionService.SubscribeReaction<CalculateScoreCardGameAction>(OnCardCalculated, ReactionTiming.POST);
            Debug.Log($"{nameof(BonusMultPerRedEffect)}: Subscribed");
        }

        public override void Unsubscribe(IGameActionService gameActionService)
        {
            // Removal uses the service passed in here, not the stored one.
            gameActionService.UnsubscribeReaction<CalculateScoreCardGameAction>(OnCardCalculated, ReactionTiming.POST);
            Debug.Log($"{nameof(BonusMultPerRedEffect)}: Unsubscribed");
        }

        private void OnCardCalculated(CalculateScoreCardGameAction action)
        {
            PlayingCardData cardData = action.Card.GetCardData() as PlayingCardData;
            if (cardData == null)
            {
                return;
            }

            // Проверяем, что карта красная
            if (cardData.Color == RedColor)
            {
                // Добавляем мульт к очкам
                _calculateScoreService.AddMultScore(MultBonusPerRed);
                // Each red card adds MultBonusPerRed separately, so three red card score actions
                // add 5 + 5 + 5 = 15 mult, each with its own activation action.
                Debug.Log($"{nameof(BonusMultPerRedEffect)}: +{MultBonusPerRed} mult score (red card)");

                // Добавляем анимацию активации джокера ТОЛЬКО при срабатывании эффекта
                if (OwnerCard != null)
                {
                    // Without an owner card the bonus still applies, but no animation is queued.
                    JokerActivateAction jokerAction = new JokerActivateAction(OwnerCard, "Джокер Красных", baseBonus: 0, multBonus: MultBonusPerRed);
                    _gameActionService.AddReaction(jokerAction);
                }
            }
        }
    }
}
