/*
 * Watches card scoring through the game action service. For each playing card whose Figure equals
 * EnemyFigure, it attaches an EnemyMiniGameAction to that card's score action as a post reaction.
 * Subscribe must be called before reactions arrive, and Unsubscribe releases the same delegate
 * instances. A per-row set of handled cards is emptied at the start (PRE) and end (POST) of each
 * row action, so such a card triggers at most one mini-game per row.
 */
using System.Collections.Generic;
using Code.Gameplay.Actions;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Enemy.Actions;
using UnityEngine;

namespace Code.Gameplay.Enemy.Systems
{
    /// <summary>
    /// Система реакции на карты-зайцы (POST реакции)
    /// Слушает финальные очки карт и добавляет GameAction в PostReactions
    /// </summary>
    public class EnemyReactionSystem : IEnemyReactionSystem
    {
        private const int EnemyFigure = 5;

        private readonly IGameActionService _gameActionService;
        /// <summary>
        /// Handlers are kept in fields so Unsubscribe can pass the exact delegate instances that
        /// Subscribe registered.
        /// </summary>
        private System.Action<CalculateScoreCardGameAction> _cardReactionHandler;
        private System.Action<CalculateScoreCardRowGameAction> _rowStartHandler;
        private System.Action<CalculateScoreCardRowGameAction> _rowEndHandler;
        /// <summary>
        /// Cards already given a mini-game in the current row; emptied by both row handlers and by
        /// Unsubscribe.
        /// </summary>
        private readonly HashSet<Card> _processedInCurrentRow = new HashSet<Card>();

        public EnemyReactionSystem(IGameActionService gameActionService)
        {
            _gameActionService = gameActionService;
        }

        public void Subscribe()
        {
            _cardReactionHandler = OnCardScoreAction;
            _rowStartHandler = OnRowStart;
            _rowEndHandler = OnRowEnd;
            _gameActionService.SubscribeReaction(_rowStartHandler, ReactionTiming.PRE);
            // POST: срабатывает после определения финальных очков карты
            _gameActionService.SubscribeReaction(_cardReactionHandler, ReactionTiming.POST);
            _gameActionService.SubscribeReaction(_rowEndHandler, ReactionTiming.POST);
            Debug.Log($"{nameof(EnemyReactionSystem)}: Subscribed to card score actions (POST)");
        }

        public void Unsubscribe()
        {
            // The card handler doubles as the subscribed flag, so a second Unsubscribe, or one
            // before Subscribe, skips the removal; the set is cleared either way.
            if (_cardReactionHandler != null)
            {
                _gameActionService.UnsubscribeReaction(_rowStartHandler, ReactionTiming.PRE);
                _gameActionService.UnsubscribeReaction(_cardReactionHandler, ReactionTiming.POST);
                _gameActionService.UnsubscribeReaction(_rowEndHandler, ReactionTiming.POST);
                _cardReactionHandler = null;
                _rowStartHandler = null;
                _rowEndHandler = null;
                Debug.Log($"{nameof(EnemyReactionSystem)}: Unsubscribed from card score actions");
            }
            _processedInCurrentRow.Clear();
        }


        private void OnRowStart(CalculateScoreCardRowGameAction action)
        {
            // Clearing at both row boundaries lets a card handled in one row trigger again in a
            // later row.
            _processedInCurrentRow.Clear();
        }

        private void OnRowEnd(CalculateScoreCardRowGameAction action)
        {
            _processedInCurrentRow.Clear();
        }

        /// <summary>
        /// POST реакция: проверяем финальные очки карты и добавляем в PostReactions если это заяц
        /// </summary>
        private void OnCardScoreAction(CalculateScoreCardGameAction action)
        {
            Card card = action.Card;

            PlayingCardData cardData = card.GetCardData() as PlayingCardData;
            // Cards whose data is not PlayingCardData are ignored.
            if (cardData == null)
            {
                return;
            }

            // Проверяем, является ли карта "зайцем" (номинал 5)
            if (cardData.Figure == EnemyFigure)
            {
                // Проверка на дубликат - если карта уже была обработана в этом ряду
                if (_processedInCurrentRow.Contains(card))
                {
                    Debug.Log($"{nameof(EnemyReactionSystem)}: Enemy card already processed in this row, skipping");
                    return;
                }

                // Recording the card here makes any further score action for the same card in this
                // row return early instead of queueing another mini-game.
                _processedInCurrentRow.Add(card);

                Debug.Log($"{nameof(EnemyReactionSystem)}: Enemy card detected! Adding mini-game action to PostReactions");

                // Создаём и добавляем действие в PostReactions
                // Это выполнится ПОСЛЕ того как карта заработает свои очки
                EnemyMiniGameAction enemyAction = new EnemyMiniGameAction(card);
                // The mini-game is attached to this card's own score action rather than queued
                // separately, so it runs among that action's post reactions.
                action.PostReactions.Add(enemyAction);
            }
        }
    }
}
