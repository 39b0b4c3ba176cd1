namespace Code.Gameplay.Windows
{
    using Code.Gameplay.StaticData;
    using UnityEngine;
    using Zenject;

    public class WindowFactory : IWindowFactory
    {
        private readonly IInstantiator _instantiator;
        private readonly IStaticDataService _staticDataService;
        private RectTransform _uiRoot;

        public WindowFactory(IInstantiator instantiator, IStaticDataService staticDataService)
        {
            _instantiator = instantiator;
            _staticDataService = staticDataService;
        }

        public void SetUIRoot(RectTransform uiRoot) => _uiRoot = uiRoot;

        public BaseWindow CreateWindow(WindowId windowId) =>
            _instantiator.InstantiatePrefabForComponent<BaseWindow>(_staticDataService.GetWindowPrefab(windowId), _uiRoot);
    }
}
