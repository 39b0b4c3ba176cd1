/*
 * Describes a matched row for scoring: the cards in it and the kind of match found. The row
 * performer uses the card count as the bonus.
 */
using System.Collections.Generic;
using Code.Gameplay.Actions;
using Code.Gameplay.Cards.Behaviours;

namespace Code.Gameplay.CalculateScore
{
    public class CalculateScoreCardRowGameAction : GameAction
    {
        public List<Card> Cards { get; }
        public RowMatchType MatchType { get; }

        public CalculateScoreCardRowGameAction(List<Card> cards, RowMatchType matchType)
        {
            Cards = cards;
            MatchType = matchType;
        }
    }
}
