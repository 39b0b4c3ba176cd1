/*
 * A welcome window whose continue button closes the window and moves the game state machine into
 * the loading state. Zenject's Construct supplies the services and sets Id. The listener is added
 * in SubscribeUpdates on Start and removed on destroy.
 */
namespace Code.Infrastructure.Loading.UI
{
    using Code.Gameplay.Windows;
    using Game.GameState.Loading;
    using Game.Infrastructure.Services;
    using Game.Infrastructure.StateMachine;
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;

    public class WelcomeWindow : BaseWindow
    {
        [SerializeField] public Button ContinueButton;

        private GameStateMachine _gameStateMachine;
        private SaveLoadService _saveLoadService;
        private IWindowService _windowService;

        [Inject]
        public void Construct(GameStateMachine gameStateMachine, SaveLoadService saveLoadService, IWindowService windowService)
        {
            _saveLoadService = saveLoadService;
            _gameStateMachine = gameStateMachine;
            _windowService = windowService;
            Id = WindowId.Welcome;
        }

        protected override void SubscribeUpdates()
            => ContinueButton.onClick.AddListener(OnClickContinueButton);

        protected override void UnsubscribeUpdates()
            => ContinueButton.onClick.RemoveAllListeners();

        private void OnClickContinueButton()
        {
            // Close finds the window by Id among those opened through WindowService.Open, so this
            // window must have been opened that way.
            _windowService.Close(Id);
            _gameStateMachine.Enter<LoadingGameState>();
        }
    }
}
