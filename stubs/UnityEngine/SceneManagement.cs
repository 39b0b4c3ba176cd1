// Stand-in for Unity's UnityEngine.SceneManagement. Engine scenes are not files here: the host
// registers a builder for each scene name (RegisterScene, a call of the stand-in only). A load runs at
// the next frame: it destroys every root object not kept by DontDestroyOnLoad, then builds the scene;
// its SceneContext injects the scene's objects before their Awake and runs its initializables before
// the AsyncOperation is done.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0f;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static readonly List<(string name, AsyncOperation operation)> _pending = new List<(string, AsyncOperation)>();
        private static string _activeScene = "";

        /// <summary>Stand-in only: the host's builder for a scene name.</summary>
        public static void RegisterScene(string name, Action builder) => _builders[name] = builder;

        public static Scene GetActiveScene() => new Scene { name = _activeScene };

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!_builders.ContainsKey(sceneName))
                throw new ArgumentException($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
            var operation = new AsyncOperation();
            _pending.Add((sceneName, operation));
            return operation;
        }

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        internal static void RunPendingLoad()
        {
            while (_pending.Count > 0)
            {
                (string name, AsyncOperation operation) = _pending[0];
                _pending.RemoveAt(0);
                Load(name);
                operation.isDone = true;
            }
        }

        private static void Load(string name)
        {
            foreach (GameObject root in SceneRegistry.Roots.ToArray())
                if (!root._dontDestroyOnLoad)
                    Lifecycle.DestroyNow(root);
            _activeScene = name;
            var contexts = new List<Zenject.SceneContext>();
            Lifecycle.BeginBatch();
            try
            {
                _builders[name]();
                List<GameObject> sceneRoots = SceneRegistry.Roots.Where(r => !r._dontDestroyOnLoad).ToList();
                contexts.AddRange(sceneRoots.SelectMany(r => r.GetComponentsInChildren<Zenject.SceneContext>(true)));
                foreach (Zenject.SceneContext context in contexts)
                    context.Install(sceneRoots);
            }
            finally
            {
                Lifecycle.EndBatch();
            }
            foreach (Zenject.SceneContext context in contexts)
                context.Initialize();
        }
    }
}
