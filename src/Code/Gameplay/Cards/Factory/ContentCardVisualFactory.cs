/*
 * Builds the inner content of a card visual according to the runtime type of the card data.
 * Playing data and joker data each get their own prefab from the gameplay config, instantiated
 * under the visual's AnchorContent. The content component found there is then filled from the data
 * with Set.
 */
using System;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.StaticData;
using Zenject;

namespace Code.Gameplay.Cards.Factory
{
    public class ContentCardVisualFactory: IContentCardVisualFactory
    {
        private readonly IStaticDataService _staticDataService;
        private readonly IInstantiator _instantiator;

        [Inject]
        public ContentCardVisualFactory(IStaticDataService staticDataService, IInstantiator instantiator)
        {
            _staticDataService = staticDataService;
            _instantiator = instantiator;
        }
        public ContentCardVisual Create(CardData cardData, CardVisual cardVisualParent)
        {
            // Null data matches neither type pattern, so it falls to the discard arm and throws,
            // like any other data type.
            ContentCardVisual result = cardData switch
            {
                PlayingCardData playingCardData => CreatePlayingVisualContent(playingCardData, cardVisualParent),
                JokerCardData jokerCardData => CreateJokerVisualContent(jokerCardData, cardVisualParent),
                _ => throw new ArgumentOutOfRangeException(nameof(cardData))
            };

            return result;
        }
        
        private ContentCardVisual CreatePlayingVisualContent(PlayingCardData cardData, CardVisual cardVisual)
        {
            // GetComponentInChildren searches the new instance and its children, and the component
            // found receives the data before it is returned.
            var result = _instantiator.InstantiatePrefab(_staticDataService.GetGameplayConfig().PlayingCardVisualContent, cardVisual.AnchorContent)
                .GetComponentInChildren<PlayingContentCardVisual>();
            result.Set(cardData);

            return result;
        }

        private ContentCardVisual CreateJokerVisualContent(JokerCardData cardData, CardVisual cardVisual)
        {
            var result = _instantiator.InstantiatePrefab(_staticDataService.GetGameplayConfig().JokerCardVisualContent, cardVisual.AnchorContent)
                .GetComponentInChildren<JokerContentCardVisual>();
            result.Set(cardData);

            return result;
        }
    }
}
