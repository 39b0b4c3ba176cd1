/*
 * Debug button handlers that drive gameplay directly. Two of them move the first card between the
 * hand holder and the table cell, and a third enters the score-calculation state. Dependencies
 * arrive through Zenject method injection, so every field stays null until Construct runs.
 */
using Code.Gameplay.Actions;
using Code.Gameplay.Cards.Services;
using Code.Gameplay.Holder.Behaviours;
using Code.Gameplay.Placement;
using Code.Gameplay.Windows;
using Game.Infrastructure.StateMachine;
using UnityEngine;
using Zenject;

namespace Code.Gameplay.Dev
{
        public class TestButtons : MonoBehaviour
        {
                private IGameplayProvider _gameplayProvider;
                private ITransferCardService _transferCardService;
                private IGameActionService _gameActionService;
                private GameStateMachine _gameStateMachine;
                private IWindowService _windowService;

                [Inject]
                private void Construct(
                        IGameplayProvider gameplayProvider,
                        ITransferCardService transferCardService,
                        IGameActionService gameActionService,
                        GameStateMachine gameStateMachine,
                        IWindowService windowService)
                {
                        _gameStateMachine = gameStateMachine;
                        _gameActionService = gameActionService;
                        _transferCardService = transferCardService;
                        _gameplayProvider = gameplayProvider;
                        _windowService = windowService;
                }

                public void MoveCardToTable()
                {
                        // The hand's card at index 0 is taken. It is moved first, and only then is
                        // a placement action performed with the hand as the action's holder.
                        var card = _gameplayProvider.GetPlayingCardHolder().GetCard(0);
                        _transferCardService.MoveCard(
                                card,
                                _gameplayProvider.GetPlayingCardHolder(),
                                _gameplayProvider.GetTableCell()
                        );
                        // This action runs after the transfer, so whatever the performer does sees
                        // the card already on the table.
                        _gameActionService.Perform(new PlacementCardAction(card, _gameplayProvider.GetPlayingCardHolder()));
                }

                public void MoveCardToHand()
                {
                        // Mirrors MoveCardToTable using the table cell's first card, but no game
                        // action is performed for this direction.
                        var card = _gameplayProvider.GetTableCell().GetCard(0);
                        _transferCardService.MoveCard(
                                card,
                                _gameplayProvider.GetTableCell(),
                                _gameplayProvider.GetPlayingCardHolder()
                        );
                }

                /// <summary>
                /// Временная кнопка для перехода в состояние подсчёта очков
                /// </summary>
                public void CalculateScore()
                {
                        var cardHolder = _gameplayProvider.GetPlayingCardHolder();
                        // Scoring starts only when the hand holder is missing or empty. If any
                        // card is left in the hand, a message is shown and the current state stays
                        // unchanged.
                        if (cardHolder != null && cardHolder.GetCountCards() > 0)
                        {
                                _windowService.ShowMessageWindow("Не все пассажиры в автобусе");
                                return;
                        }
                        
                        // The target state is chosen by type through the state machine.
                        _gameStateMachine.Enter<Code.Infrastructure.States.CalculateScoreState>();
                }
        }
}
