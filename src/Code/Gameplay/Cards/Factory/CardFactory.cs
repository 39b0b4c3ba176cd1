/*
 * Creates a card by instantiating the gameplay config's slot prefab under the target holder's card
 * group. It takes the Card found in that instance, registers it with the holder and then calls
 * Init with the holder's visual handler.
 */
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Hint;
using Code.Gameplay.Holder.Behaviours;
using Code.Gameplay.StaticData;
using UnityEngine;
using Zenject;

namespace Code.Gameplay.Cards.Factory
{
    public class CardFactory: ICardFactory
    {
        private readonly IInstantiator _instantiator;
        private readonly IStaticDataService _staticDataService;
        private readonly JokerHintSystem _jokerHintSystem;


        public CardFactory(IInstantiator instantiator, IStaticDataService staticDataService, JokerHintSystem jokerHintSystem)
        {
            _instantiator = instantiator;
            _staticDataService = staticDataService;
            _jokerHintSystem = jokerHintSystem;
        }

        public void Create(CardHolder targetCardHolder, CardData cardData)
        {
            var card = _instantiator.InstantiatePrefab(_staticDataService.GetGameplayConfig().SlotCard, targetCardHolder.GetCardGroup()).GetComponentInChildren<Card>();
            // Registration comes before Init, so the holder receives the card while its data and
            // visual are still unset.
            targetCardHolder.RegisterCard(card);
            card.Init(cardData, targetCardHolder.VisualCardsHandler);
            // Only joker cards are subscribed to the hint system.
            if (cardData is JokerCardData)
            {
                _jokerHintSystem.SubscribeToCard(card);
            }

        }
    }
}
