/*
 * Shared exit contract, letting plain states and payload states be exited the same way.
 */
namespace Game.Infrastructure.StateMachine
{
    public interface IGameStateExitable
    {
        void Exit();
    }
}
