/*
 * Immutable data for one joker activation: the joker card plus the name and the base and mult
 * bonuses that the hint displays.
 */
using Code.Gameplay.Actions;
using Code.Gameplay.Cards.Behaviours;

namespace Code.Gameplay.Jokers.Actions
{
    /// <summary>
    /// Действие активации джокера (вызывается при срабатывании эффекта)
    /// </summary>
    public class JokerActivateAction : GameAction
    {
        public Card JokerCard { get; }
        public string JokerName { get; }
        public int BaseBonus { get; }
        public int MultBonus { get; }

        /// <summary>
        /// Omitted arguments give the default label and zero bonuses, which the joker hint then
        /// leaves out.
        /// </summary>
        public JokerActivateAction(Card jokerCard, string jokerName = "Джокер", int baseBonus = 0, int multBonus = 0)
        {
            JokerCard = jokerCard;
            JokerName = jokerName;
            BaseBonus = baseBonus;
            MultBonus = multBonus;
        }
    }
}
