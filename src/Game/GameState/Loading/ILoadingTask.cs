/*
 * Contract for a named loading step run as a coroutine. It reports float progress through a
 * callback and then exposes success or an error message; IsCritical flags steps.
 */
using System.Collections;

namespace Game.GameState.Loading
{
    public interface ILoadingTask
    {
        string Name { get; }
        bool IsCritical { get; }

        bool IsSuccessful { get; } 
        string ErrorMessage { get; }

        IEnumerator Execute(System.Action<float> progress);
    }
}
