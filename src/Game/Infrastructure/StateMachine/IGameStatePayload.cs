/*
 * A state entered with a payload; it is contravariant in TPayload, so a state accepting a base
 * type also serves for derived payloads.
 */
namespace Game.Infrastructure.StateMachine
{
    public interface IGameStatePayload<in TPayload> : IGameStateExitable
    {
        void Enter(TPayload payload);
    }
}
