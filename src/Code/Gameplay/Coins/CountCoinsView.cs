/*
 * Shows the current coin balance in a TextMeshPro label using a serialized format pattern. It
 * keeps the label current by subscribing to the coin service's change event only while the object
 * is enabled.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace Code.Gameplay.Coins
{
    public class CountCoinsView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _text;

        [SerializeField]
        private string _format = "{0}";

        private ICoinService _coinService;

        [Inject]
        private void Construct(ICoinService coinService)
        {
            _coinService = coinService;
        }

        private void OnEnable()
        {
            // If OnEnable runs before injection, the service is still null, so nothing subscribes
            // until the object is enabled again.
            if (_coinService != null)
            {
                _coinService.OnCoinsChanged += UpdateText;
                UpdateText(_coinService.Coins);
            }
        }

        private void OnDisable()
        {
            if (_coinService != null)
            {
                _coinService.OnCoinsChanged -= UpdateText;
            }
        }

        private void UpdateText(int coins)
        {
            if (_text != null)
            {
                // The count is format argument 0: with the pattern "Coins: {0}" and 12 coins, the
                // label reads "Coins: 12".
                _text.text = string.Format(_format, coins);
            }
        }
    }
}
