/*
 * Kinds of row match: by number, by color or by figure.
 */
namespace Code.Gameplay.CalculateScore
{
    public enum RowMatchType
    {
        Number,
        Color,
        Figure
    }
}
