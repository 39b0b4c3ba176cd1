/*
 * Contract for a score split into a base part and a multiplier part plus a total, each with its
 * own int change event, along with reset, add and finalize operations and creation of a
 * CalculateScoreGameAction.
 */
using System;

namespace Code.Gameplay.CalculateScore
{
    public interface ICalculateScoreService
    {
        int BaseScore { get; }
        int MultScore { get; }
        int TotalScore { get; }
    
        event Action<int> OnBaseScoreChanged;
        event Action<int> OnMultScoreChanged;
        event Action<int> OnTotalScoreChanged;
    
        void ResetScore();
        void AddBaseScore(int value);
        void AddMultScore(int value);
        void FinalizeScore();
        CalculateScoreGameAction CreateScoreAction();
    }
}
