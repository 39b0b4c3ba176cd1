/*
 * Builds joker effects. It fetches the joker's config from static data, constructs the effect
 * class for the joker type with the services that class needs, and initializes it with its owner
 * card and config. The effect it returns is not yet subscribed; the caller does that.
 */
using System;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Jokers.Effects;
using Code.Gameplay.StaticData;

namespace Code.Gameplay.Jokers
{
    public class JokerEffectFactory : IJokerEffectFactory
    {
        private readonly ICalculateScoreService _calculateScoreService;
        private readonly IStaticDataService _staticDataService;
        private readonly IGameplayProvider _gameplayProvider;

        public JokerEffectFactory(
            ICalculateScoreService calculateScoreService,
            IStaticDataService staticDataService,
            IGameplayProvider gameplayProvider)
        {
            _calculateScoreService = calculateScoreService;
            _staticDataService = staticDataService;
            _gameplayProvider = gameplayProvider;
        }

        /// <summary>
        /// Initialize runs before the effect is returned, so OwnerCard and Config are already set
        /// when the caller subscribes it.
        /// </summary>
        public IJokerEffect Create(JokerTypeId jokerTypeId, Card ownerCard)
        {
            var config = _staticDataService.GetJokerConfig(jokerTypeId);
            var effect = CreateEffect(jokerTypeId);
            
            effect.Initialize(ownerCard, config);
            
            return effect;
        }

        private IJokerEffect CreateEffect(JokerTypeId jokerTypeId)
        {
            // Each supported type maps to one effect class, and any other value throws
            // ArgumentOutOfRangeException. A new joker type therefore needs a case here as well as
            // its own class.
            return jokerTypeId switch
            {
                JokerTypeId.BonusBaseFigure2 => new BonusBaseFigure2Effect(_calculateScoreService),
                JokerTypeId.BonusMultPerRed => new BonusMultPerRedEffect(_calculateScoreService),
                JokerTypeId.BonusBasePerEnemy => new BonusBasePerEnemyEffect(_calculateScoreService),
                JokerTypeId.BonusBasePerEdge => new BonusBasePerEdgeEffect(_calculateScoreService, _gameplayProvider),
                _ => throw new ArgumentOutOfRangeException(nameof(jokerTypeId), $"Unknown joker type: {jokerTypeId}")
            };
        }
    }
}
