/*
 * Carries the single card whose score the card performer adds and animates.
 */
using Code.Gameplay.Actions;
using Code.Gameplay.Cards.Behaviours;

namespace Code.Gameplay.CalculateScore
{
    public class CalculateScoreCardGameAction : GameAction
    {
        public Card Card { get; }

        public CalculateScoreCardGameAction(Card card)
        {
            Card = card;
        }
    }
}
