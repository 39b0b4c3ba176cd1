/*
 * Contract for objects that receive an Update call from their owner.
 */
namespace Code.Infrastructure.States.StateInfrastructure
{
    public interface IUpdateable
    {
        void Update();
    }
}
