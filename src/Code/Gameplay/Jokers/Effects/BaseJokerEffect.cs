/*
 * Base for joker effects. It holds the joker card that owns the effect and that joker's config,
 * and leaves the joker type and the action subscription to each subclass.
 */
using Code.Gameplay.Actions;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Cards.Configs;

namespace Code.Gameplay.Jokers.Effects
{
    public abstract class BaseJokerEffect : IJokerEffect
    {
        public Card OwnerCard { get; private set; }
        public JokerConfig Config { get; private set; }

        /// <summary>
        /// JokerEffectFactory calls this before returning the effect, so OwnerCard and Config are
        /// set by the time the effect is subscribed.
        /// </summary>
        public void Initialize(Card ownerCard, JokerConfig config)
        {
            OwnerCard = ownerCard;
            Config = config;
        }

        public abstract JokerTypeId Type { get; }
        public abstract void Subscribe(IGameActionService gameActionService);
        public abstract void Unsubscribe(IGameActionService gameActionService);
    }
}
