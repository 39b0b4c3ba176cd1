/*
 * Tracks the live effect of each joker card in play. Placing a joker creates its effect through
 * the factory, subscribes it to the shared action service and stores it under the card. Removing a
 * joker unsubscribes its effect and drops it, and UnsubscribeAll does this for every effect at
 * once. The dictionary holds at most one effect per card.
 */
using System.Collections.Generic;
using Code.Gameplay.Actions;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using UnityEngine;

namespace Code.Gameplay.Jokers
{
    public class JokerEffectService : IJokerEffectService
    {
        private readonly IJokerEffectFactory _jokerEffectFactory;
        private readonly IGameActionService _gameActionService;
        /// <summary>
        /// The key is the joker card; the value is its subscribed effect, which must be
        /// unsubscribed when the card leaves.
        /// </summary>
        private readonly Dictionary<Card, Effects.IJokerEffect> _activeEffects = new();

        public JokerEffectService(IJokerEffectFactory jokerEffectFactory, IGameActionService gameActionService)
        {
            _jokerEffectFactory = jokerEffectFactory;
            _gameActionService = gameActionService;
        }

        public void OnJokerPlaced(Card card)
        {
            if (card.GetCardData() is not JokerCardData jokerData)
            {
                Debug.LogWarning("OnJokerPlaced: Card is not a joker");
                return;
            }

            // A second call for the same card is ignored, so its effect is never subscribed twice
            // and its bonuses never fire twice.
            if (_activeEffects.ContainsKey(card))
            {
                Debug.LogWarning("OnJokerPlaced: Effect for card already exists");
                return;
            }

            var effect = _jokerEffectFactory.Create(jokerData.JokerTypeId, card);
            effect.Subscribe(_gameActionService);
            _activeEffects[card] = effect;

            Debug.Log($"JokerEffectService: Joker {jokerData.JokerTypeId} placed and subscribed");
        }

        /// <summary>
        /// The effect is detached from the same shared service it was attached to before it is
        /// dropped from the dictionary.
        /// </summary>
        public void OnJokerRemoved(Card card)
        {
            if (!_activeEffects.TryGetValue(card, out var effect))
            {
                Debug.LogWarning("OnJokerRemoved: No active effect for card");
                return;
            }

            effect.Unsubscribe(_gameActionService);
            _activeEffects.Remove(card);

            Debug.Log($"JokerEffectService: Joker {effect.Type} removed and unsubscribed");
        }

        public void UnsubscribeAll()
        {
            // Effects are unsubscribed during the loop, and the dictionary is cleared only
            // afterwards, because removing entries inside the foreach would break the enumeration.
            foreach (var kvp in _activeEffects)
            {
                kvp.Value.Unsubscribe(_gameActionService);
            }
            _activeEffects.Clear();

            Debug.Log("JokerEffectService: All jokers unsubscribed");
        }

        public int ActiveEffectsCount => _activeEffects.Count;
    }
}
