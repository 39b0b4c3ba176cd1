namespace Code.Gameplay.Cards.Systems
{
    public interface IPlayingCardPointerUpSystem
    {
    }
}
