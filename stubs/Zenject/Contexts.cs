// Stand-in for Zenject's contexts and installers. ProjectContext is made from the Resources prefab
// "ProjectContext" when the first SceneContext starts, kept across scenes, and ticks its ITickables
// each frame. A SceneContext's container is a child of the project's: it installs its installers,
// injects every MonoBehaviour of its scene before their Awake, then initializes in binding order.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }

        public virtual void InstallBindings()
        {
        }
    }

    public class ProjectContext : MonoBehaviour
    {
        private static ProjectContext _instance;
        private List<ITickable> _tickables;

        public DiContainer Container { get; private set; }

        public static ProjectContext Instance
        {
            get
            {
                if (_instance == null)
                    Create();
                return _instance;
            }
        }

        private static void Create()
        {
            GameObject prefab = Resources.Load<GameObject>("ProjectContext")
                ?? throw new ZenjectException("No ProjectContext prefab in Resources");
            var container = new DiContainer();
            PrefabLoader.Instantiate(prefab, null, root =>
            {
                root.name = "ProjectContext";
                DontDestroyOnLoad(root);
                _instance = root.AddComponent<ProjectContext>();
                _instance.Container = container;
                foreach (MonoInstaller installer in root.GetComponents<MonoInstaller>())
                    installer.Install(container);
                container.InjectGameObject(root);
            });
            container.ResolveNonLazy();
            container.InitializeAll();
        }

        private void Update()
        {
            _tickables ??= Container.ResolveAll<ITickable>();
            foreach (ITickable tickable in _tickables)
                tickable.Tick();
        }
    }

    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        /// <summary>Called by the scene load before the scene's objects wake.</summary>
        internal void Install(List<GameObject> sceneRoots)
        {
            Container = new DiContainer(ProjectContext.Instance.Container);
            foreach (MonoInstaller installer in Installers)
                installer.Install(Container);
            foreach (GameObject root in sceneRoots)
                Container.InjectGameObject(root);
        }

        internal void Initialize()
        {
            Container.ResolveNonLazy();
            Container.InitializeAll();
        }
    }
}
