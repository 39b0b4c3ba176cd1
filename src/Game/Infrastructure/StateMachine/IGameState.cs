/*
 * A state entered with no data; Exit comes from IGameStateExitable.
 */
namespace Game.Infrastructure.StateMachine
{
    public interface IGameState : IGameStateExitable
    {
        void Enter();
    }
}
