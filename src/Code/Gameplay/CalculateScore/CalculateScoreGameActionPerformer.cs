/*
 * Handles the overall score action by ending at once; it yields nothing and changes no state.
 */
using System.Collections;
using Code.Gameplay.Actions;

namespace Code.Gameplay.CalculateScore
{
    public class CalculateScoreGameActionPerformer : IGameActionPerformer<CalculateScoreGameAction>
    {
        public IEnumerator Perform(CalculateScoreGameAction action)
        {
            yield break;
        }
    }
}
