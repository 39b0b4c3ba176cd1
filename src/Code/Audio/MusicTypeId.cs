/*
 * Music categories; Unknown is value zero, so an unassigned field holds Unknown.
 */
namespace Code.Audio
{
    public enum MusicTypeId
    {
        Unknown,
        Gameplay,
        HomeScreen
    }
}
