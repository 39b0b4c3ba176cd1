/*
 * Starts card placement. It registers the hand-drawing and placement performers with the action
 * service, draws a hand of five cards, and shows the station plane.
 */
using Code.Gameplay;
using Code.Gameplay.Actions;
using Code.Gameplay.Cards.Factory;
using Code.Gameplay.DrawHand;
using Game.Infrastructure.Services;
using Game.Infrastructure.Services.Translate;
using Game.Infrastructure.StateMachine;

namespace Game.GameState.Bootstrap
{
    public class PlacementCardState : IGameState, IGameStateExitable
    {
        private readonly IGameActionService _gameActionService;
        private readonly ICardFactory _cardFactory;
        private readonly IGameplayProvider _gameplayProvider;

        public PlacementCardState(IGameActionService gameActionService, ICardFactory cardFactory,
            IGameplayProvider gameplayProvider)
        {
            _gameActionService = gameActionService;
            _cardFactory = cardFactory;
            _gameplayProvider = gameplayProvider;
        }

        public void Enter()
        {
            // Both performers are attached before the Perform call below, which sends the draw
            // action through the same service.
            _gameActionService.AttachPerformer<DrawPlayingHandPerformer>();
            _gameActionService.AttachPerformer<Code.Gameplay.Placement.PlacementCardPerformer>();
            // Five is the number of cards drawn on entry.
            _gameActionService.Perform(new DrawPlayingHandAction(5));
            _gameplayProvider.GetStationPlane().Show();
        }

        public void Exit()
        {
        }
    }
}
