/*
 * Contract for a shared registry of gameplay scene objects and pointer state. Scene pieces such as
 * the card holders, the table cell group, station plane, street view, hint view and the lose, win
 * and dialog windows are stored through Set methods and read back through matching Get methods. It
 * also tracks the card being dragged and the holder under the pointer. It raises events for drag
 * changes and pointer release, and it keeps a mini game counter.
 */
using System;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Dialog;
using Code.Gameplay.Holder.Behaviours;
using Code.Gameplay.Hint;
using Code.Gameplay.Lose.Behaviours;
using Code.Gameplay.Placement.Behaviours;
using Code.Gameplay.Street.Behaviours;

namespace Code.Gameplay
{
    public interface IGameplayProvider
    {
        /// <summary>
        /// The counter has no setter; it changes only through the increment and reset methods
        /// below.
        /// </summary>
        int MiniGameCount { get; }
        void IncrementMiniGameCount();
        void ResetMiniGameCount();
        
        CardHolder GetTableCell();
        /// <summary>
        /// Both events carry a Card and pair by name with SetHandDraggableCard and OnPointerUpCard
        /// below.
        /// </summary>
        event Action<Card> HandDraggableCardChanged;
        event Action<Card> PointerUpCard;
        TableCellGroup GetPlayingCellGroup();
        Card GetHandDraggable();
        /// <summary>
        /// The holder under the pointer has a setter, a getter and a separate clear method, so
        /// clearing is not done by passing a value here.
        /// </summary>
        CardHolder GetUnderPointerCardHolder();
        void SetUnderPointerCardHolder(CardHolder cardHolder);
        void ClearUnderPointerCardHolder();
        void OnPointerUpCard(Card card);
        void SetHandDraggableCard(Card card);
        void ClearHandDraggableCard();
        CardHolder GetPlayingCardHolder();
        void SetTableCell(CardHolder tableCell);
        void SetPlayingCellGroup(TableCellGroup tableCellGroup);
        void SetPlayingCardHolder(CardHolder playingCardHolder);
        void SetJokerCardHolder(CardHolder jokerCardHolder);
        CardHolder GetJokerCardHolder();
        void SetStationPlane(StationPlane stationPlane);
        StationPlane GetStationPlane();
        void SetStreetView(StreetView streetView);
        StreetView GetStreetView();
        void SetNextStationSign(NextStationSign nextStationSign);
        NextStationSign GetNextStationSign();
        void SetLoseWindow(LoseWindow loseWindow);
        LoseWindow GetLoseWindow();
        void SetWinWindow(WinWindow winWindow);
        WinWindow GetWinWindow();
        void SetDialogWindow(DialogWindow dialogWindow);
        DialogWindow GetDialogWindow();
        void SetHintView(HintView hintView);
        HintView GetHintView();
    }
}
