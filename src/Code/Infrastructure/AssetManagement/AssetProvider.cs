/*
 * A thin wrapper over Resources.Load; a missing path gives null rather than an exception.
 */
namespace Code.Infrastructure.AssetManagement
{
    using UnityEngine;

    public class AssetProvider : IAssetProvider
    {
        public GameObject LoadAsset(string path) => Resources.Load<GameObject>(path);

        public T LoadAsset<T>(string path) where T : Component => Resources.Load<T>(path);
    }
}
