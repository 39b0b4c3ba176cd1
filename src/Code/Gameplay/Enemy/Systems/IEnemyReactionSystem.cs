namespace Code.Gameplay.Enemy.Systems
{
    /// <summary>
    /// Интерфейс системы обработки реакций врага.
    /// Подписывается на события и реагирует на действия игрока.
    /// </summary>
    public interface IEnemyReactionSystem
    {
        /// <summary>
        /// Подписка на события GameActionService
        /// </summary>
        void Subscribe();
        
        /// <summary>
        /// Отписка от событий
        /// </summary>
        void Unsubscribe();
    }
}
