/*
 * Binds each MonoBehaviour listed in the inspector to all of its interfaces as a single instance,
 * so Zenject calls Initialize on those that implement IInitializable.
 */
namespace Code.Infrastructure.Installers
{
    using System.Collections.Generic;
    using UnityEngine;
    using Zenject;

    public class SceneInitializationInstaller : MonoInstaller
    {
        public List<MonoBehaviour> Initializers;

        public override void InstallBindings()
        {
            foreach (MonoBehaviour initializer in Initializers)
                Container.BindInterfacesTo(initializer.GetType()).FromInstance(initializer).AsSingle();
        }
    }
}
