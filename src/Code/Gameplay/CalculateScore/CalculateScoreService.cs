using System;

namespace Code.Gameplay.CalculateScore
{
    public class CalculateScoreService : ICalculateScoreService
    {
        public int BaseScore { get; private set; }
        public int MultScore { get; private set; }
        public int TotalScore { get; private set; }

        public event Action<int> OnBaseScoreChanged;
        public event Action<int> OnMultScoreChanged;
        public event Action<int> OnTotalScoreChanged;

        public void ResetScore()
        {
            BaseScore = 0;
            MultScore = 0;
            TotalScore = 0;
            OnBaseScoreChanged?.Invoke(BaseScore);
            OnMultScoreChanged?.Invoke(MultScore);
            OnTotalScoreChanged?.Invoke(TotalScore);
        }

        public void AddBaseScore(int value)
        {
            BaseScore += value;
            OnBaseScoreChanged?.Invoke(BaseScore);
        }

        public void AddMultScore(int value)
        {
            MultScore += value;
            OnMultScoreChanged?.Invoke(MultScore);
        }

        public void FinalizeScore()
        {
            TotalScore = BaseScore * MultScore;
            OnTotalScoreChanged?.Invoke(TotalScore);
        }

        public CalculateScoreGameAction CreateScoreAction() => new CalculateScoreGameAction();
    }
}
