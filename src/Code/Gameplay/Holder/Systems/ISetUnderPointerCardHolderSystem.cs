namespace Code.Gameplay.Holder.Systems
{
    public interface ISetUnderPointerCardHolderSystem
    {
    }
}
