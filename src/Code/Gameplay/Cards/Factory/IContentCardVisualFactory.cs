/*
 * Contract building a ContentCardVisual from CardData under a parent CardVisual.
 */
using Code.Gameplay.Cards.Behaviours;

namespace Code.Gameplay.Cards.Factory
{
    public interface IContentCardVisualFactory
    {
        ContentCardVisual Create(CardData cardData, CardVisual cardVisualParent);
    }
}
