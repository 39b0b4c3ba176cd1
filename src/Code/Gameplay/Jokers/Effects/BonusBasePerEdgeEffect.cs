/*
 * Joker effect that adds a fixed +2 to the base score each time a single card is scored from a
 * border cell of the grid. It reacts after each card score calculation and reads the cell of the
 * card's holder. On a border cell it adds the bonus and queues a JokerActivateAction on the
 * service stored in Subscribe. Cards that are not in a holder are skipped.
 */
using Code.Gameplay.Actions;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Cards;
using UnityEngine;

namespace Code.Gameplay.Jokers.Effects
{
    /// <summary>
    /// Джокер 4: Шутник на Краю
    /// При добавлении карты на первую или третью ячейку (края) даёт +2 к базе
    /// </summary>
    public class BonusBasePerEdgeEffect : BaseJokerEffect
    {
        private const int BaseBonusPerEdge = 2;
        private const int MinEdge = 0;
        /// <summary>
        /// The bounds are 0 and 2 on both axes, so on a grid indexed 0..2 every cell except (1,1)
        /// counts as an edge.
        /// </summary>
        private const int MaxEdge = 2;

        private readonly ICalculateScoreService _calculateScoreService;
        private readonly IGameplayProvider _gameplayProvider;
        private IGameActionService _gameActionService;

        public override JokerTypeId Type => JokerTypeId.BonusBasePerEdge;

        public BonusBasePerEdgeEffect(
            ICalculateScoreService calculateScoreService,
            IGameplayProvider gameplayProvider)
        {
            _calculateScoreService = calculateScoreService;
            _gameplayProvider = gameplayProvider;
        }

        public override void Subscribe(IGameActionService gameActionService)
        {
            _gameActionService = gameActionService;
            _gameActionService.SubscribeReaction<CalculateScoreCardGameAction>(OnCardCalculated, ReactionTiming.POST);
            Debug.Log("BonusBasePerEdgeEffect: Subscribed");
        }

        public override void Unsubscribe(IGameActionService gameActionService)
        {
            gameActionService.UnsubscribeReaction<CalculateScoreCardGameAction>(OnCardCalculated, ReactionTiming.POST);
            Debug.Log("BonusBasePerEdgeEffect: Unsubscribed");
        }

        private void OnCardCalculated(CalculateScoreCardGameAction action)
        {
            var cardHolder = action.Card.GetCardHolder();
            // A scored card that is not sitting in a holder has no cell, so it gets no bonus.
            if (cardHolder == null)
                return;

            var gridIndex = cardHolder.GetIndexCell();

            // A card at (0,1) passes the x == 0 test and gets +2; a card at (1,1) fails all four
            // tests and gets nothing.
            if (IsEdgePosition(gridIndex))
            {
                _calculateScoreService.AddBaseScore(BaseBonusPerEdge);
                Debug.Log($"BonusBasePerEdgeEffect: +{BaseBonusPerEdge} base score (edge card at {gridIndex})");

                // Перформим действие джокера для анимации
                if (OwnerCard != null)
                {
                    // The animation action needs an owner card, but the bonus above does not.
                    var jokerAction = new Code.Gameplay.Jokers.Actions.JokerActivateAction(
                        OwnerCard, 
                        "Джокер Края", 
                        BaseBonusPerEdge, 
                        0);
                    _gameActionService.AddReaction(jokerAction);
                }
            }
        }

        /// <summary>
        /// True when either coordinate equals MinEdge or MaxEdge. A cell at (3,1) is therefore not
        /// an edge, while (3,0) is one because of its y.
        /// </summary>
        private bool IsEdgePosition(Vector2Int position)
        {
            return position.x == MinEdge || position.x == MaxEdge ||
                   position.y == MinEdge || position.y == MaxEdge;
        }
    }
}
