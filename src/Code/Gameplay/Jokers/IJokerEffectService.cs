using Code.Gameplay.Cards.Behaviours;

namespace Code.Gameplay.Jokers
{
    /// <summary>
    /// Сервис для управления эффектами джокеров
    /// </summary>
    public interface IJokerEffectService
    {
        /// <summary>
        /// Вызывается когда джокер устанавливается на ячейку
        /// </summary>
        void OnJokerPlaced(Card card);
        
        /// <summary>
        /// Вызывается когда джокер снимается с ячейки
        /// </summary>
        void OnJokerRemoved(Card card);
        
        /// <summary>
        /// Отписывает все эффекты (при выходе из игры)
        /// </summary>
        void UnsubscribeAll();
        
        /// <summary>
        /// Number of effects currently subscribed. It should drop to zero after UnsubscribeAll.
        /// </summary>
        int ActiveEffectsCount { get; }
    }
}
