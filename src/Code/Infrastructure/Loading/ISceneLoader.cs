/*
 * Contract for loading a scene by name, with an optional completion callback.
 */
using System;

namespace Code.Infrastructure.Loading
{
    public interface ISceneLoader
    {
        void LoadScene(string name, Action onLoaded = null);
        void HardLoadScene(string name, Action onLoaded = null);
    }
}
