using Code.Gameplay.Cards.Factory;
using Code.Gameplay.StaticData;
using UnityEngine;
using Zenject;

namespace Code.Gameplay.Cards.Behaviours
{
    /// <summary>
    /// The drawn side of a card. It lives under a VisualCardsHandler and follows its card each
    /// frame.
    /// </summary>
    public class CardVisual : MonoBehaviour
    {
        [SerializeField] public Transform AnchorContent;

        private IContentCardVisualFactory _contentCardVisualFactory;
        private IStaticDataService _staticDataService;
        private Card _card;

        [Inject]
        private void Construct(IContentCardVisualFactory contentCardVisualFactory, IStaticDataService staticDataService)
        {
            _contentCardVisualFactory = contentCardVisualFactory;
            _staticDataService = staticDataService;
        }

        public void Initialize(Card card)
        {
            _card = card;
            _contentCardVisualFactory.Create(card.GetCardData(), this);
        }

        private void Update()
        {
            // Nothing to follow once the card is destroyed.
            if (_card == null) return;

            transform.position = Vector3.Lerp(transform.position, _card.transform.position,
                _staticDataService.GetAnimationCardConfig().FollowSpeed * Time.deltaTime);
        }
    }
}
