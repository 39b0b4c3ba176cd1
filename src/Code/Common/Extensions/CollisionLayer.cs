/*
 * Named physics layer numbers 6 to 10, set explicitly so casting a member to int gives that exact
 * number.
 */
namespace Code.Common.Extensions
{
    public enum CollisionLayer
    {
        DragPlane = 6,
        Hero = 7,
        Cell = 8,
        DraggableHero = 9,
        Dismissal = 10,
    }
}
