/*
 * Hands scene objects assigned in the inspector to the shared gameplay provider and the window
 * factory once dependency injection is done. Zenject first calls Construct to supply the provider,
 * window service and factory. It then calls Initialize, because the component is an
 * IInitializable. Initialize copies each serialized reference into the provider and sets the UI
 * root on the factory, so other code can fetch these objects from the provider instead of holding
 * scene references.
 */
namespace Code.Gameplay
{
    using Code.Gameplay.Dialog;
    using Code.Gameplay.Holder.Behaviours;
    using Code.Gameplay.Hint;
    using Code.Gameplay.Lose.Behaviours;
    using Code.Gameplay.Placement.Behaviours;
    using Code.Gameplay.Street.Behaviours;
    using Code.Gameplay.Windows;
    using UnityEngine;
    using Zenject;

    /// <summary>
    /// Listing this component in SceneInitializationInstaller binds it as IInitializable, which is
    /// how Zenject comes to call Initialize.
    /// </summary>
    public class GameplayInitializer : MonoBehaviour, IInitializable
    {
        [SerializeField] public CardHolder PlayingCardHolder;
        [SerializeField] public CardHolder JokerCardHolder;
        [SerializeField] public CardHolder TableCell;
        [SerializeField] public TableCellGroup PlayingCellGroup;
        [SerializeField] public StationPlane StationPlane;
        [SerializeField] public StreetView StreetView;
        [SerializeField] public NextStationSign NextStationSign;
        [SerializeField] public LoseWindow LoseWindow;
        [SerializeField] public WinWindow WinWindow;
        [SerializeField] public RectTransform RootUI;
        [SerializeField] public DialogWindow DialogWindow;
        [SerializeField] public HintView HintView;

        private IGameplayProvider _gameplayProvider;
        private IWindowService _windowService;
        private IWindowFactory _windowFactory;

        [Inject]
        private void Construct(IGameplayProvider gameplayProvider, IWindowService windowService,
            IWindowFactory windowFactory)
        {
            _windowFactory = windowFactory;
            _windowService = windowService;
            _gameplayProvider = gameplayProvider;
        }

        /// <summary>
        /// Relies on Construct having run first, and passes on any reference left unassigned in the
        /// inspector as null, unchecked.
        /// </summary>
        public void Initialize()
        {
            _gameplayProvider.SetPlayingCardHolder(PlayingCardHolder);
            _gameplayProvider.SetTableCell(TableCell);
            _gameplayProvider.SetPlayingCellGroup(PlayingCellGroup);
            _gameplayProvider.SetJokerCardHolder(JokerCardHolder);
            _gameplayProvider.SetStationPlane(StationPlane);
            _gameplayProvider.SetStreetView(StreetView);
            _gameplayProvider.SetNextStationSign(NextStationSign);
            _gameplayProvider.SetLoseWindow(LoseWindow);
            _gameplayProvider.SetWinWindow(WinWindow);
            _gameplayProvider.SetDialogWindow(DialogWindow);
            _gameplayProvider.SetHintView(HintView);
            _windowFactory.SetUIRoot(RootUI);
        }
    }
}
