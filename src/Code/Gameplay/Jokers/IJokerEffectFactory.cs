using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Jokers.Effects;

namespace Code.Gameplay.Jokers
{
    /// <summary>
    /// Фабрика для создания эффектов джокеров
    /// </summary>
    public interface IJokerEffectFactory
    {
        /// <summary>
        /// Each call builds an effect bound to one owner card, so two jokers of the same type get
        /// separate instances.
        /// </summary>
        IJokerEffect Create(JokerTypeId jokerTypeId, Card ownerCard);
    }
}
