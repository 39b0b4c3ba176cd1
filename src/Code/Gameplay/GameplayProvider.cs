/*
 * Acts as a shared in-memory registry for gameplay scene objects and short-lived drag state. Scene
 * initializers store holders, views and windows through the Set methods, and other code reads them
 * back through the matching Get methods. Nothing is checked, so a getter returns null until its
 * setter has run. It also records the card being dragged and the holder under the pointer. It
 * raises HandDraggableCardChanged when the dragged card changes, relays pointer-up events through
 * PointerUpCard, and keeps a plain counter of played mini games.
 */
namespace Code.Gameplay
{
    using System;
    using Code.Gameplay.Cards.Behaviours;
    using Code.Gameplay.Dialog;
    using Code.Gameplay.Holder.Behaviours;
    using Code.Gameplay.Hint;
    using Code.Gameplay.Lose.Behaviours;
    using Code.Gameplay.Placement.Behaviours;
    using Code.Gameplay.Street.Behaviours;

    public class GameplayProvider : IGameplayProvider
    {
        private CardHolder _playingCardHolder;
        private CardHolder _tableCell;
        /// <summary>
        /// Changed only through SetUnderPointerCardHolder and ClearUnderPointerCardHolder; null
        /// means no holder is recorded.
        /// </summary>
        private CardHolder _currentUnderPointerCardHolder;
        private TableCellGroup _playingCellGroup;
        private Card _handDraggableCard;
        private CardHolder _jokerCardHolder;
        private StationPlane _stationPlane;
        private StreetView _streetView;
        private NextStationSign _nextStationSign;
        private LoseWindow _loseWindow;
        /// <summary>
        /// Starts at zero and changes only through IncrementMiniGameCount and ResetMiniGameCount,
        /// with no upper bound.
        /// </summary>
        private int _miniGameCount;
        private WinWindow _winWindow;
        private DialogWindow _dialogWindow;
        private HintView _hintView;

        public int MiniGameCount => _miniGameCount;

        public void IncrementMiniGameCount() => _miniGameCount++;

        public void ResetMiniGameCount() => _miniGameCount = 0;

        public CardHolder GetTableCell() => _tableCell;

        public event Action<Card> HandDraggableCardChanged;
        public event Action<Card> PointerUpCard;


        public TableCellGroup GetPlayingCellGroup() => _playingCellGroup;

        public Card GetHandDraggable() => _handDraggableCard;

        public CardHolder GetUnderPointerCardHolder() => _currentUnderPointerCardHolder;

        public void SetUnderPointerCardHolder(CardHolder cardHolder)
            => _currentUnderPointerCardHolder = cardHolder;

        public void ClearUnderPointerCardHolder() => _currentUnderPointerCardHolder = null;

        /// <summary>
        /// Holds no state: it only relays the card to PointerUpCard subscribers and does nothing
        /// when none are attached.
        /// </summary>
        public void OnPointerUpCard(Card card) => PointerUpCard?.Invoke(card);

        /// <summary>
        /// The field is stored before the event fires, so a handler that calls GetHandDraggable
        /// already sees the new card. The event also fires when the same card is set again.
        /// </summary>
        public void SetHandDraggableCard(Card card)
        {
            _handDraggableCard = card;
            HandDraggableCardChanged?.Invoke(card);
        }

        /// <summary>
        /// Handlers of HandDraggableCardChanged receive null here, so they must accept a null card.
        /// </summary>
        public void ClearHandDraggableCard()
        {
            _handDraggableCard = null;
            HandDraggableCardChanged?.Invoke(null);
        }

        public CardHolder GetPlayingCardHolder() => _playingCardHolder;

        public void SetTableCell(CardHolder tableCell) => _tableCell = tableCell;

        public void SetPlayingCellGroup(TableCellGroup tableCellGroup) => _playingCellGroup = tableCellGroup;

        public void SetPlayingCardHolder(CardHolder playingCardHolder)
            => _playingCardHolder = playingCardHolder;

        public void SetJokerCardHolder(CardHolder jokerCardHolder) => _jokerCardHolder = jokerCardHolder;

        public CardHolder GetJokerCardHolder() => _jokerCardHolder;

        public void SetStationPlane(StationPlane stationPlane) => _stationPlane = stationPlane;

        public StationPlane GetStationPlane() => _stationPlane;

        public void SetStreetView(StreetView streetView) => _streetView = streetView;

        public StreetView GetStreetView() => _streetView;

        public void SetNextStationSign(NextStationSign nextStationSign) => _nextStationSign = nextStationSign;

        public NextStationSign GetNextStationSign() => _nextStationSign;

        public void SetLoseWindow(LoseWindow loseWindow) => _loseWindow = loseWindow;
        public LoseWindow GetLoseWindow() => _loseWindow;

        public void SetWinWindow(WinWindow winWindow) => _winWindow = winWindow;
        public WinWindow GetWinWindow() => _winWindow;

        public void SetDialogWindow(DialogWindow dialogWindow) => _dialogWindow = dialogWindow;

        public DialogWindow GetDialogWindow() => _dialogWindow;

        public void SetHintView(HintView hintView) => _hintView = hintView;

        public HintView GetHintView() => _hintView;
    }
}
