using System;

namespace Code.Gameplay.Actions
{
    /// <summary>
    /// Service — центр управления действиями и подпиской на них
    /// </summary>
    public interface IGameActionService
    {
        /// <summary>
        /// Выполняется ли какое-либо действие в данный момент
        /// </summary>
        bool IsPerforming { get; }
    
        /// <summary>
        /// Поставить действие на выполнение
        /// </summary>
        void Perform(GameAction action, Action onPerformFinished = null);
    
        /// <summary>
        /// Добавить реакцию в очередь (в текущую либо следующую параллельную)
        /// </summary>
        void AddReaction(GameAction gameAction);
    
        /// <summary>
        /// Подключить Performer для конкретного типа действия
        /// </summary>
        void AttachPerformer<TPerformer>() where TPerformer : class;
    
        /// <summary>
        /// Отключить Performer для конкретного типа действия
        /// </summary>
        void DetachPerformer<T>() where T : GameAction;
    
        /// <summary>
        /// Подключиться к реакции на действие
        /// </summary>
        void SubscribeReaction<T>(Action<T> reaction, ReactionTiming timing) where T : GameAction;
    
        /// <summary>
        /// Отключиться от реакции на действие
        /// </summary>
        void UnsubscribeReaction<T>(Action<T> reaction, ReactionTiming timing) where T : GameAction;
    }

    /// <summary>
    /// Chooses whether a reaction runs before or after the performer of that action. Unsubscribe
    /// must pass the same timing that was used to subscribe.
    /// </summary>
    public enum ReactionTiming
    {
        PRE,
        POST,
    }
}
