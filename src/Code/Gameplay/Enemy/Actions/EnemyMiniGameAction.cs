/*
 * A game action that carries the card a reaction mini-game is played for. Its Success and
 * CaughtPosition are settable, so the outcome can be recorded on the action itself.
 */
using Code.Gameplay.Actions;
using Code.Gameplay.Cards.Behaviours;

namespace Code.Gameplay.Enemy.Actions
{
    /// <summary>
    /// Action, запускающий мини-игру реакции стадии врагов
    /// </summary>
    public class EnemyMiniGameAction : GameAction
    {
        public Card Card { get; }
        public bool Success { get; set; }
        public float CaughtPosition { get; set; }

        public EnemyMiniGameAction(Card card)
        {
            Card = card;
        }
    }
}
