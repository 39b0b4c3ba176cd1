/*
 * Handles a joker card released over an empty joker slot: it charges the joker's price and moves
 * the card there. It acts only after Initialize subscribes it to the gameplay provider's
 * pointer-up event. Each release first passes a chain of guards, then the coin balance is checked.
 * If the balance suffices, the price is spent, the joker is marked placed, and the move is handed
 * to the transfer service.
 */
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Cards.Services;
using Code.Gameplay.Coins;
using Code.Gameplay.Holder.Behaviours;
using Code.Gameplay.Windows;
using UnityEngine;
using Zenject;

namespace Code.Gameplay.Cards.Systems
{
    public class JokerCardMoveCellSystem : IJokerCardPointerUpSystem, IInitializable
    {
        private readonly IGameplayProvider _gameplayProvider;
        private readonly ITransferCardService _transferCardService;
        private readonly ICoinService _coinService;
        private readonly IWindowService _windowService;

        public JokerCardMoveCellSystem(IGameplayProvider gameplayProvider, 
            ITransferCardService transferCardService, 
            ICoinService coinService,
            IWindowService windowService)
        {
            _gameplayProvider = gameplayProvider;
            _transferCardService = transferCardService;
            _coinService = coinService;
            _windowService = windowService;
        }

        public void Initialize()
        {
            _gameplayProvider.PointerUpCard += OnPointerUpCard;
        }

        private void OnPointerUpCard(Card card)
        {
            // The holder under the pointer is read before the joker check, so the lookup happens
            // for every released card, including ones this handler then ignores.
            var cardHolder = _gameplayProvider.GetUnderPointerCardHolder();
            
            if (!card.IsJokerCard()) return;
            if (cardHolder == null) return;
            if (cardHolder.HolderType != CardHolderTypeId.JokerCardCell) return;
            // Only an empty joker cell accepts the card; for any other target this handler leaves
            // the card and the coins untouched.
            if (!cardHolder.IsEmpty()) return;

            // A card that reports being a joker but carries other data is skipped before any coins
            // change.
            var jokerData = card.GetCardData() as JokerCardData;
            if (jokerData == null) return;

            // Проверяем, хватает ли монет
            if (!_coinService.HasEnoughCoins(jokerData.Price))
            {
                // After this message the card is neither marked placed nor moved.
                _windowService.ShowMessageWindow($"Недостаточно монет! Нужно: {jokerData.Price}");
                return;
            }

            // Списываем монеты
            _coinService.SpendCoins(jokerData.Price);
            
            // Помечаем как размещенную
            jokerData.MarkAsPlaced();

            // By this point the coins are spent and the joker is marked placed. SpendCoins' result
            // is not checked, because the balance check above already held for any positive price.
            var oldCardHolder = card.GetCardHolder();
            var newCardHolder = cardHolder;

            Debug.Log($"MoveCard: {card.name} from {oldCardHolder?.name} to {newCardHolder?.name}, spent {jokerData.Price} coins");
            _transferCardService.MoveCard(card, oldCardHolder, newCardHolder);
        }
    }
}
