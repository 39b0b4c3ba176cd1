/*
 * Plays the dialog set for the current level number in the dialog window from the gameplay
 * provider, then enters PlacementCardState when the window raises its completion event. The lines
 * come from the static dialogs config, looked up by the level service's level number. The
 * completion handler removes itself before the state change.
 */
using Code.Gameplay;
using Code.Gameplay.Dialog;
using Code.Gameplay.Levels;
using Code.Gameplay.StaticData;
using Game.GameState.Bootstrap;
using Game.Infrastructure.StateMachine;

namespace Code.Infrastructure.States
{
    /// <summary>
    /// Plays the current level's dialog, then starts the hand. A level without a dialog goes
    /// straight on.
    /// </summary>
    public class DialogState : IGameState, IGameStateExitable
    {
        private readonly GameStateMachine _gameStateMachine;
        private readonly IGameplayProvider _gameplayProvider;
        private readonly IStaticDataService _staticDataService;
        private readonly ILevelService _levelService;

        public DialogState(GameStateMachine gameStateMachine, IGameplayProvider gameplayProvider,
            IStaticDataService staticDataService, ILevelService levelService)
        {
            _gameStateMachine = gameStateMachine;
            _gameplayProvider = gameplayProvider;
            _staticDataService = staticDataService;
            _levelService = levelService;
        }

        public void Enter()
        {
            DialogWindow dialogWindow = _gameplayProvider.GetDialogWindow();
            // Subscribed before StartDialog, since an empty dialog completes at once.
            dialogWindow.OnDialogComplete += OnDialogComplete;
            // The ?. passes null lines to StartDialog when GetDialogForLevel finds no dialog for
            // this level number, instead of throwing a NullReferenceException.
            dialogWindow.StartDialog(_staticDataService.GetDialogsConfig()
                .GetDialogForLevel(_levelService.GetNumberLevel())?.Lines);
        }

        private void OnDialogComplete()
        {
            // Removed first, so a later dialog played in this window does not enter
            // PlacementCardState a second time.
            _gameplayProvider.GetDialogWindow().OnDialogComplete -= OnDialogComplete;
            _gameStateMachine.Enter<PlacementCardState>();
        }

        public void Exit()
        {
        }
    }
}
