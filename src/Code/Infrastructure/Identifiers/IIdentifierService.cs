/*
 * Contract that hands out an int identifier on each Next call.
 */
namespace Code.Infrastructure.Identifiers
{
    public interface IIdentifierService
    {
        public int Next();
    }
}
