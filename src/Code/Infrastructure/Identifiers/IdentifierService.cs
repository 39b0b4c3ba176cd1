/*
 * Hands out increasing integer ids, and the first call returns 2.
 */
namespace Code.Infrastructure.Identifiers
{
    public class IdentifierService : IIdentifierService
    {
        private int _lastId = 1;

        public int Next() => ++_lastId;
    }
}
