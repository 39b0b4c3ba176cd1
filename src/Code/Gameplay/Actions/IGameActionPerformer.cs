using System.Collections;

namespace Code.Gameplay.Actions
{
    /// <summary>
    /// Performer — исполнитель конкретного GameAction
    /// </summary>
    public interface IGameActionPerformer<T> where T : GameAction
    {
        /// <summary>
        /// A coroutine, so one action can span several frames, for example while animations play.
        /// </summary>
        IEnumerator Perform(T action);
    }
}
