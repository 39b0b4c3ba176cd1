/*
 * Joker kinds; Unknown is value zero, so an unassigned field holds Unknown.
 */
namespace Code.Gameplay.Cards
{
    public enum JokerTypeId
    {
        Unknown,
        BonusBaseFigure2,
        BonusMultPerRed,
        BonusBasePerEnemy,
        BonusBasePerEdge
    }
}
