using Code.Gameplay.Actions;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Cards.Configs;

namespace Code.Gameplay.Jokers.Effects
{
    /// <summary>
    /// Базовый интерфейс для всех эффектов джокеров
    /// Каждый джокер реализует свой класс, который наследуется от этого интерфейса
    /// </summary>
    public interface IJokerEffect
    {
        /// <summary>
        /// Identifies which effect class this is. It is independent of the config asset.
        /// </summary>
        JokerTypeId Type { get; }
        Card OwnerCard { get; }
        JokerConfig Config { get; }
        
        /// <summary>
        /// Binds the effect to its card and config. Subscribe and Unsubscribe take the action
        /// service separately.
        /// </summary>
        void Initialize(Card ownerCard, JokerConfig config);
        
        /// <summary>
        /// Подписка на события для реализации эффекта
        /// </summary>
        void Subscribe(IGameActionService gameActionService);
        
        /// <summary>
        /// Отписка от событий (вызывается при снятии джокера с карточки)
        /// </summary>
        void Unsubscribe(IGameActionService gameActionService);
    }
}
