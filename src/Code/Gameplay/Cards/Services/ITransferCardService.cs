/*
 * Contract for moving a card from a given old holder to a new one, or for destroying it.
 */
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Holder.Behaviours;

namespace Code.Gameplay.Cards.Services
{
    public interface ITransferCardService
    {
        void MoveCard(Card card, CardHolder oldCardHolder, CardHolder newCardHolder);
        void DestroyCard(Card card);
    }
}
