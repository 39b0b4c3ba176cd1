/*
 * When Zenject initializes it, passes the inspector-assigned UI root to the window factory;
 * GameplayInitializer also sets the root on that factory.
 */
namespace Code.Infrastructure.Installers
{
    using Code.Gameplay.Windows;
    using UnityEngine;
    using Zenject;

    public class UIInitializer : MonoBehaviour, IInitializable
    {
        [SerializeField] public RectTransform UIRoot;

        private IWindowFactory _windowFactory;

        [Inject]
        private void Construct(IWindowFactory windowFactory) => _windowFactory = windowFactory;

        public void Initialize() => _windowFactory.SetUIRoot(UIRoot);
    }
}
