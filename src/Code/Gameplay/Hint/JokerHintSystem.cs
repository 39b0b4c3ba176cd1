/*
 * Shows a joker's description as a hint while the pointer is over a joker card and hides it when
 * the pointer leaves. Cards must be registered one by one through SubscribeToCard, and
 * UnsubscribeFromCard removes the same listeners. The text comes from the joker's static config
 * when the config has a description. Otherwise a per-type template is filled with the config's
 * bonus values.
 */
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Cards.Configs;
using Code.Gameplay.StaticData;
using UnityEngine;
using Zenject;

namespace Code.Gameplay.Hint
{
    /// <summary>
    /// Система подсказок для джокеров - показывает подсказку при наведении на джокера
    /// </summary>
    public class JokerHintSystem : IInitializable
    {
        private readonly IGameplayProvider _gameplayProvider;
        private readonly IHintService _hintService;
        private readonly IStaticDataService _staticDataService;

        public JokerHintSystem(
            IGameplayProvider gameplayProvider,
            IHintService hintService,
            IStaticDataService staticDataService)
        {
            _gameplayProvider = gameplayProvider;
            _hintService = hintService;
            _staticDataService = staticDataService;
        }

        /// <summary>
        /// Has no setup work; listeners are attached per card instead.
        /// </summary>
        public void Initialize()
        {
        }

        public void SubscribeToCard(Card card)
        {
            card.PointerEnterEvent.AddListener(OnPointerEnter);
            card.PointerExitEvent.AddListener(OnPointerExit);
        }

        public void UnsubscribeFromCard(Card card)
        {
            card.PointerEnterEvent.RemoveListener(OnPointerEnter);
            card.PointerExitEvent.RemoveListener(OnPointerExit);
        }

        private void OnPointerEnter(Card card)
        {
            // Non-joker cards, and cards whose data is not JokerCardData, show nothing.
            if (!card.IsJokerCard())
            {
                return;
            }

            JokerCardData jokerData = card.GetCardData() as JokerCardData;
            if (jokerData == null)
            {
                return;
            }

            JokerConfig config = _staticDataService.GetJokerConfig(jokerData.JokerTypeId);
            string description = GetJokerDescription(jokerData.JokerTypeId, config);
            _hintService.ShowHint(description);
        }

        private void OnPointerExit(Card card)
        {
            // Hides on leaving any registered card, joker or not.
            _hintService.HideHint();
        }

        private string GetJokerDescription(JokerTypeId jokerTypeId, JokerConfig config)
        {
            // Если описание задано в конфиге - используем его
            if (!string.IsNullOrEmpty(config.Description))
            {
                return config.Description;
            }

            // Описания по умолчанию для каждого типа джокера
            switch (jokerTypeId)
            {
                case JokerTypeId.BonusBaseFigure2:
                    // Templates insert the configured bonus, so a BonusBaseScore of 10 reads as
                    // +10 in the text; the BonusMultPerRed case uses BonusMultScore instead.
                    return $"Бонус +{config.BonusBaseScore} к базовым очкам за каждую карту с номиналом 2";

                case JokerTypeId.BonusMultPerRed:
                    return $"Бонус x{config.BonusMultScore} к множителю за каждую красную карту";

                case JokerTypeId.BonusBasePerEnemy:
                    return $"Бонус +{config.BonusBaseScore} к базовым очкам за каждого зайца на столе";

                case JokerTypeId.BonusBasePerEdge:
                    return $"Бонус +{config.BonusBaseScore} к базовым очкам за каждую карту на краю стола";

                default:
                    // Joker types without a template fall back to a generic label.
                    return "Джокер";
            }
        }

    }
}
