/*
 * Renders a playing card. Set stores the data, draws it, and subscribes so that later changes
 * redraw it; OnDestroy unsubscribes. Drawing picks the character sprite by figure and the scarf
 * tint by color from static config, and prints the nominal.
 */
using Code.Gameplay.Cards.Configs;
using Code.Gameplay.StaticData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Code.Gameplay.Cards.Behaviours
{
    public class PlayingContentCardVisual : ContentCardVisual
    {
        [SerializeField] public Image Character;
        [SerializeField] public Image Scarf;
        [SerializeField] public TextMeshProUGUI Nominal;

        private IStaticDataService _staticDataService;
        private ColorsPlayingCardConfig _colorsPlayingCardConfig;
        private PlayingCardImagesConfig _playingCardImagesConfig;

        private PlayingCardData _playingCardData;

        [Inject]
        private void Construct(IStaticDataService staticDataService)
        {
            _staticDataService = staticDataService;
        }

        public override void Set(CardData cardData)
        {
            // Data that is not playing card data is ignored.
            if (cardData is PlayingCardData playingCardData)
            {
                _playingCardData = playingCardData;
                // Draws before subscribing; the injected service must already be set, because
                // UpdateValue uses it.
                UpdateValue();
                
                _playingCardData.CardDataChanged += OnCardDataChanged;
            }
        }
        
        private void OnDestroy()
        {
            if (_playingCardData != null)
            {
                _playingCardData.CardDataChanged -= OnCardDataChanged;
            }
        }
        
        private void OnCardDataChanged()
        {
            UpdateValue();
        }

        /// <summary>
        /// Configs are fetched again on each call, so a changed figure or color gets its matching
        /// sprite and tint.
        /// </summary>
        private void UpdateValue()
        {
            _colorsPlayingCardConfig = _staticDataService.GetColorsPlayingCardConfig();
            _playingCardImagesConfig = _staticDataService.GetImagesPlayingCard(_playingCardData.Figure);

            Character.sprite = _playingCardImagesConfig.MainImage;
            Scarf.color = _colorsPlayingCardConfig.GetColor(_playingCardData.Color);
            
            Nominal.text = _playingCardData.Nominal.ToString();
        }
    }
}
