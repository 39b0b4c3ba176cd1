/*
 * Scene component that, once Zenject injects its dependencies, hands its serialized UI root to the
 * window factory and its play button to the main-menu provider.
 */
using Code.Gameplay.Windows;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Code.MainMenu
{
    public class MainMenuInitializer : MonoBehaviour, IInitializable
    {
        [SerializeField] private RectTransform UiRoot;
        [SerializeField] private Button PlayButton;
        
        private IMainMenuProvider _mainMenuProvider;
        private IWindowFactory _windowFactory;

        [Inject]
        private void Construct(IMainMenuProvider mainMenuProvider, IWindowFactory windowFactory)
        {
            _windowFactory = windowFactory;
            _mainMenuProvider = mainMenuProvider;
        }
        
        /// <summary>
        /// Injection via Construct comes before this runs, so both fields are set here.
        /// </summary>
        public void Initialize()
        {
            _windowFactory.SetUIRoot(UiRoot);
            _mainMenuProvider.SetPlayButton(PlayButton);
        }
    }
}
