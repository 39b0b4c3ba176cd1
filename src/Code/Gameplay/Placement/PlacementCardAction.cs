/*
 * Game action that names a card and the card holder it is placed into. Both fields are public and
 * set in the constructor.
 */
using Code.Gameplay.Actions;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Holder.Behaviours;

namespace Code.Gameplay.Placement
{
    public class PlacementCardAction : GameAction
    {
        public Card Card;
        public CardHolder CardHolder;

        public PlacementCardAction(Card card, CardHolder cardHolder)
        {
            Card = card;
            CardHolder = cardHolder;
        }
    }
}
