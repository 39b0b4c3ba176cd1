/*
 * Deals playing cards into the hand holder as a timed coroutine. DrawPlayingHandAction carries the
 * requested count. Its performer either creates the level's fixed hand or creates that many random
 * cards. The fixed hand is used when the current level is marked determinate and lists at least
 * one card. Each card appears after a 0.3 second wait, so a five-card draw takes 1.5 seconds.
 */
using System.Collections;
using Code.Gameplay;
using Code.Gameplay.Actions;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Factory;
using Code.Gameplay.Common.Random;
using Code.Gameplay.Levels;
using Code.Gameplay.Levels.Config;
using UnityEngine;

namespace Code.Gameplay.DrawHand
{
        public class DrawPlayingHandAction : GameAction
        {
                /// <summary>
                /// Only the random branch reads this count; a determinate hand's size comes from
                /// the level data instead.
                /// </summary>
                public int CountCards;

                public DrawPlayingHandAction(int countCards)
                {
                        CountCards = countCards;
                }
        }

        public class DrawPlayingHandPerformer : IGameActionPerformer<DrawPlayingHandAction>
        {
                private readonly IGameplayProvider _gameplayProvider;
                private readonly ICardFactory _cardFactory;
                private readonly IRandomService _randomService;
                private readonly ILevelService _levelService;

                public DrawPlayingHandPerformer(IGameplayProvider gameplayProvider,
                                                ICardFactory cardFactory,
                                                IRandomService randomService,
                                                ILevelService levelService)
                {
                        _gameplayProvider = gameplayProvider;
                        _cardFactory = cardFactory;
                        _randomService = randomService;
                        _levelService = levelService;
                }

                public IEnumerator Perform(DrawPlayingHandAction action)
                {
                        // Level data may be null. In that case, or when the level is not
                        // determinate or its hand list is null or empty, the random branch runs.
                        var currentLevelData = _levelService.GetCurrentLevelData();
                        
                        // Проверяем, есть ли определенная рука для уровня
                        if (currentLevelData != null && 
                            currentLevelData.IsDeterminate && 
                            currentLevelData.DeterminateHand != null && 
                            currentLevelData.DeterminateHand.Count > 0)
                        {
                                // Используем определенные карты
                                foreach (var cardConfig in currentLevelData.DeterminateHand)
                                {
                                        // Waiting before each creation staggers the cards, so even
                                        // the first card appears only after one delay.
                                        yield return new WaitForSeconds(0.3f);
                                        // The hand holder is fetched again for each card, and
                                        // every card gets new data built from the config's
                                        // nominal, color and figure.
                                        _cardFactory.Create(_gameplayProvider.GetPlayingCardHolder(), 
                                                new PlayingCardData(cardConfig.Nominal, cardConfig.Color, cardConfig.Figure));
                                }
                        }
                        else
                        {
                                // Используем случайные карты
                                for (var i = 0; i < action.CountCards; i++)
                                {
                                        // A count of zero or less yields nothing and creates no
                                        // cards.
                                        yield return new WaitForSeconds(0.3f);
                                        // UnityRandomService's integer Range excludes its maximum,
                                        // so nominal, color and figure each come out between 1 and
                                        // 4; one draw might give nominal 3, color 1 and figure 4.
                                        _cardFactory.Create(_gameplayProvider.GetPlayingCardHolder(), 
                                                new PlayingCardData(_randomService.Range(1, 5), 
                                                        _randomService.Range(1, 5), 
                                                        _randomService.Range(1, 5)));
                                }
                        }
                }
        }
}
