/*
 * Moves cards between holders and destroys them while keeping joker effects in step. A joker that
 * leaves a joker cell has its effect removed, and one that enters a joker cell has its effect
 * applied.
 */
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Holder.Behaviours;
using Code.Gameplay.Jokers;
using DG.Tweening;
using UnityEngine;

namespace Code.Gameplay.Cards.Services
{
    public class TransferCardService : ITransferCardService
    {
        private readonly IJokerEffectService _jokerEffectService;

        public TransferCardService(IJokerEffectService jokerEffectService)
        {
            _jokerEffectService = jokerEffectService;
        }

        public void MoveCard(Card card, CardHolder oldCardHolder, CardHolder newCardHolder)
        {
            // The effect is removed before anything is reparented or unregistered. Moving a joker
            // from one joker cell to another removes the effect, then applies it again.
            if (oldCardHolder != null && oldCardHolder.IsJokerCell && card.GetCardData() is JokerCardData)
            {
                _jokerEffectService.OnJokerRemoved(card);
            }

            // The slot is moved rather than the card, and both are zeroed so the card lands at the
            // slot origin without any selection offset.
            card.Slot.SetParent(newCardHolder.GetCardGroup());
            
            card.Slot.localPosition = Vector3.zero;
            card.transform.localPosition = Vector3.zero;
            Debug.Log($"Moving visual from {oldCardHolder?.VisualCardsHandler?.name} to {newCardHolder.VisualCardsHandler?.name}");

            // The visual lives outside the slot, so it is reparented on its own; cardVisual must
            // be non-null here.
            if (newCardHolder.VisualCardsHandler != null)
            {
                card.cardVisual.transform.SetParent(newCardHolder.VisualCardsHandler.transform);
            }  
            else
            {
                Debug.LogError($"VisualCardsHandler is null on {newCardHolder.name}");
            } 
            
            card.cardVisual.transform
                .DOScale(1f, 0.4f);
            
            card.PlayDrawSound();
            
            oldCardHolder?.UnregisterCard(card);
            newCardHolder.RegisterCard(card);

            if (newCardHolder.IsJokerCell && card.GetCardData() is JokerCardData)
            {
                _jokerEffectService.OnJokerPlaced(card);
            }



        }
        public void DestroyCard(Card card)
        {
            var holder = card.GetCardHolder();

            if (holder != null && holder.IsJokerCell && card.GetCardData() is JokerCardData)
            {
                _jokerEffectService.OnJokerRemoved(card);
            }
            holder?.UnregisterCard(card);

            if (card.cardVisual != null)
            {
                // The visual is parented elsewhere, so destroying the slot would not remove it.
                Object.Destroy(card.cardVisual.gameObject);
            }

            Object.Destroy(card.Slot.gameObject);
        }
    }
}
