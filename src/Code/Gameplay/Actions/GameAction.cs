using System.Collections.Generic;

namespace Code.Gameplay.Actions
{
    /// <summary>
    /// Base of every action. Reactions queued here run after the matching phase of this action.
    /// </summary>
    public class GameAction
    {
        public List<GameAction> PreReactions = new List<GameAction>();
        public List<GameAction> PerformReactions = new List<GameAction>();
        public List<GameAction> PostReactions = new List<GameAction>();
    }
}
