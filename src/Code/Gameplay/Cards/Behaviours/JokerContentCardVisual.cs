/*
 * Renders a joker card. Set looks up the joker's config by type id and shows either its sprite or,
 * when there is no sprite, its description text. It also writes the price and shows the price
 * panel only while the joker is not placed. The view subscribes to the data's change event, so a
 * later change to IsPlaced updates the panel, and it unsubscribes on destroy. The static data
 * service must be injected before Set runs.
 */
using Code.Gameplay.Cards.Configs;
using Code.Gameplay.StaticData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Code.Gameplay.Cards.Behaviours
{
    public class JokerContentCardVisual : ContentCardVisual
    {
        [SerializeField] public Image JokerImage;

        [Header("Price")] [SerializeField] public GameObject PricePanel;
        [SerializeField] public TextMeshProUGUI PriceText;
        [SerializeField] public TextMeshProUGUI Description;
        
        private IStaticDataService _staticDataService;
        /// <summary>
        /// Kept so the change handler and OnDestroy reach the same data that Set subscribed to.
        /// </summary>
        private JokerCardData _jokerCardData;

        [Inject]
        private void Construct(IStaticDataService staticDataService)
        {
            _staticDataService = staticDataService;
        }
        
        /// <summary>
        /// Data that is not joker data is ignored and leaves the view unchanged.
        /// </summary>
        public override void Set(CardData cardData)
        {
            if (cardData is JokerCardData jokerCardData)
            {
                _jokerCardData = jokerCardData;
                // Subscribe to data changes
                _jokerCardData.CardDataChanged += OnCardDataChanged;
                
                JokerConfig jokerConfig = _staticDataService.GetJokerConfig(jokerCardData.JokerTypeId);
                // A missing config leaves the image and the description as they were, but the
                // price is still written.
                if (jokerConfig != null)
                {
                    // The sprite and the description are exclusive: a sprite hides the
                    // description, and no sprite hides the image and shows the config text.
                    if (jokerConfig.Sprite != null)
                    {
                        if (JokerImage != null)
                        {
                            JokerImage.enabled = true;
                            JokerImage.sprite = jokerConfig.Sprite;
                        }

                        if (Description != null)
                        {
                            Description.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (JokerImage != null)
                        {
                            JokerImage.enabled = false;
                        }

                        if (Description != null)
                        {
                            Description.gameObject.SetActive(true);
                            Description.text = jokerConfig.Description;
                        }
                    }
                }


                // Each UI reference is null-checked, so a prefab lacking one of them still renders
                // the rest.
                if (PriceText != null)
                {
                    PriceText.text = jokerCardData.Price.ToString();
                }
                
                // Update price panel visibility
                UpdatePricePanel();
            }
        }
        
        private void OnCardDataChanged()
        {
            UpdatePricePanel();
        }
        
        /// <summary>
        /// Called from Set and on every data change, so the panel follows IsPlaced without running
        /// Set again.
        /// </summary>
        private void UpdatePricePanel()
        {
            if (PricePanel != null && _jokerCardData != null)
            {
                // Show price only if joker is not placed in a row (IsPlaced == false)
                PricePanel.SetActive(!_jokerCardData.IsPlaced);
            }
        }

        private void OnDestroy()
        {
            if (_jokerCardData != null)
            {
                _jokerCardData.CardDataChanged -= OnCardDataChanged;
            }
        }
    }
}
