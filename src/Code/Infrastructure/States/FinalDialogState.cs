/*
 * Plays the final dialog from the static dialogs config in the dialog window, then enters
 * WinGameState on the window's completion event. Unlike DialogState, the lines do not depend on
 * the level number. FinalDialog is passed to StartDialog unchanged.
 */
using Code.Gameplay;
using Code.Gameplay.Dialog;
using Code.Gameplay.StaticData;
using Game.Infrastructure.StateMachine;

namespace Code.Infrastructure.States
{
    /// <summary>
    /// Plays the final dialog after the last station, then shows the win window.
    /// </summary>
    public class FinalDialogState : IGameState, IGameStateExitable
    {
        private readonly GameStateMachine _gameStateMachine;
        private readonly IGameplayProvider _gameplayProvider;
        private readonly IStaticDataService _staticDataService;

        public FinalDialogState(GameStateMachine gameStateMachine, IGameplayProvider gameplayProvider,
            IStaticDataService staticDataService)
        {
            _gameStateMachine = gameStateMachine;
            _gameplayProvider = gameplayProvider;
            _staticDataService = staticDataService;
        }

        public void Enter()
        {
            DialogWindow dialogWindow = _gameplayProvider.GetDialogWindow();
            // Subscribed before StartDialog, since an empty dialog completes at once.
            dialogWindow.OnDialogComplete += OnDialogComplete;
            dialogWindow.StartDialog(_staticDataService.GetDialogsConfig().FinalDialog);
        }

        private void OnDialogComplete()
        {
            // Unsubscribing before the state change keeps the end of any later dialog in this
            // window from entering WinGameState again.
            _gameplayProvider.GetDialogWindow().OnDialogComplete -= OnDialogComplete;
            _gameStateMachine.Enter<WinGameState>();
        }

        public void Exit()
        {
        }
    }
}
