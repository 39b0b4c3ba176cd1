/*
 * Contract for creating a card from CardData inside a given CardHolder.
 */
using Code.Gameplay.Holder.Behaviours;

namespace Code.Gameplay.Cards.Factory
{
    public interface ICardFactory
    {
        void Create(CardHolder targetCardHolder, CardData cardData);
    }
}
