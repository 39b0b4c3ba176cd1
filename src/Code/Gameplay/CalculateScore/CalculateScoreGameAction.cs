/*
 * Marks the overall score calculation step and carries no data.
 */
using Code.Gameplay.Actions;

namespace Code.Gameplay.CalculateScore
{
    public class CalculateScoreGameAction : GameAction
    {
        
    }
}
