/*
 * Moves a released playing card into the empty playing-card cell under the pointer. It acts only
 * after Initialize subscribes it to the gameplay provider's pointer-up event, and it ignores cards
 * that are not playing cards.
 */
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Cards.Services;
using Code.Gameplay.Holder.Behaviours;
using UnityEngine;
using Zenject;

namespace Code.Gameplay.Cards.Systems
{
    public class PlayingCardMoveCellSystem : IPlayingCardPointerUpSystem, IInitializable
    {
        private readonly IGameplayProvider _gameplayProvider;
        private readonly ITransferCardService _transferCardService;

        public PlayingCardMoveCellSystem(IGameplayProvider gameplayProvider, ITransferCardService transferCardService)
        {
            _gameplayProvider = gameplayProvider;
            _transferCardService = transferCardService;
        }

        public void Initialize()
        {
            _gameplayProvider.PointerUpCard += OnPointerUpCard;
        }

        private void OnPointerUpCard(Card card)
        {
            var cardHolder = _gameplayProvider.GetUnderPointerCardHolder();
            
            if (!card.IsPlayingCard()) return;
            if (cardHolder == null) return;
            if (cardHolder.HolderType != CardHolderTypeId.PlayingCardCell) return;
            // Unlike the joker path, there is no cost or data check: any playing card can move
            // into any empty playing cell.
            if (!cardHolder.IsEmpty()) return;

            var oldCardHolder = card.GetCardHolder();
            var newCardHolder = cardHolder;

            Debug.Log($"MoveCard: {card.name} from {oldCardHolder?.name} to {newCardHolder?.name}");
            // This is a diagnostic log of the visual objects. Every access is null-conditional, so
            // missing visuals print as empty instead of throwing.
            Debug.Log($"Card visual: {card.cardVisual?.name}, Old holder visual handler: {oldCardHolder?.VisualCardsHandler?.name}, New holder visual handler: {newCardHolder?.VisualCardsHandler?.name}");
            _transferCardService.MoveCard(card, oldCardHolder, newCardHolder);
        }
    }
}
