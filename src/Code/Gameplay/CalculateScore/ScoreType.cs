/*
 * Labels the three score values: base, multiplier and result.
 */
namespace Code.Gameplay.CalculateScore
{
    public enum ScoreType
    {
        BaseScore,
        MultScore,
        ResultScore
    }
}
