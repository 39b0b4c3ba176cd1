/*
 * Holder kinds for playing and joker cards; Unknown is value zero and the default.
 */
namespace Code.Gameplay.Holder.Behaviours
{
    public enum CardHolderTypeId
    {
        Unknown,
        PlayingCardHolder,
        PlayingCardCell,
        JokerCardHolder,
        JokerCardCell
    }
}
