/*
 * Coroutine performer for card placement actions. It spawns four playing cards, one after another,
 * into the playing card holder from the gameplay provider, with a half-second wait before each.
 */
using System.Collections;
using Code.Gameplay.Actions;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Factory;
using UnityEngine;

namespace Code.Gameplay.Placement
{
    public class PlacementCardPerformer : IGameActionPerformer<PlacementCardAction>
    {
        private readonly IGameplayProvider _gameplayProvider;
        private readonly ICardFactory _cardFactory;

        public PlacementCardPerformer(IGameplayProvider gameplayProvider, ICardFactory cardFactory)
        {
            _gameplayProvider = gameplayProvider;
            _cardFactory = cardFactory;
        }

        /// <summary>
        /// Takes about 2 seconds in all: four 0.5 s waits, each followed by one card built from
        /// 1,1,1, then 2,2,2, 3,3,3 and 4,4,4.
        /// </summary>
        public IEnumerator Perform(PlacementCardAction action)
        {
            Debug.Log("Placement1");
            yield return new WaitForSeconds(0.5f);
            _cardFactory.Create(_gameplayProvider.GetPlayingCardHolder(), new PlayingCardData(1, 1, 1));
            yield return new WaitForSeconds(0.5f);
            _cardFactory.Create(_gameplayProvider.GetPlayingCardHolder(), new PlayingCardData(2, 2, 2));
            yield return new WaitForSeconds(0.5f);
            _cardFactory.Create(_gameplayProvider.GetPlayingCardHolder(), new PlayingCardData(3, 3, 3));
            yield return new WaitForSeconds(0.5f);
            _cardFactory.Create(_gameplayProvider.GetPlayingCardHolder(), new PlayingCardData(4, 4, 4));
            Debug.Log("Placement2");
        }
    }
}
