/*
 * Fades a hint panel in and out with DOTween on its CanvasGroup and deactivates the game object
 * once it is hidden. Only one fade tween is tracked at a time, and each show or hide kills the
 * previous one first.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Code.Gameplay.Hint
{
    public class HintView : MonoBehaviour
    {
        [SerializeField]
        private float _showDuration = 0.15f;

        [SerializeField]
        private float _hideDuration = 0.1f;

        [SerializeField]
        public TextMeshProUGUI HintText;

        [SerializeField]
        private CanvasGroup _canvasGroup;

        private Tween _fadeTween;

        private void Awake()
        {
            if (_canvasGroup != null)
            {
                _canvasGroup.alpha = 0f;
            }
            // Starts hidden and transparent so the first ShowHint fades in from zero.
            gameObject.SetActive(false);
        }

        public void ShowHint(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                HideHint();
                return;
            }

            HintText.text = text;
            gameObject.SetActive(true);

            // Killing the running tween stops a pending hide from deactivating the object right
            // after it has been shown again.
            _fadeTween?.Kill();

            if (_canvasGroup != null)
            {
                _fadeTween = _canvasGroup.DOFade(1f, _showDuration)
                    .SetEase(Ease.OutQuad);
            }
        }

        public void HideHint()
        {
            _fadeTween?.Kill();

            if (_canvasGroup != null)
            {
                _fadeTween = _canvasGroup.DOFade(0f, _hideDuration)
                    .SetEase(Ease.InQuad)
                    .OnComplete(() => gameObject.SetActive(false));
            }
            else
            {
                // Without a CanvasGroup there is no fade: hiding deactivates the object at once,
                // and showing only activates it.
                gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            _fadeTween?.Kill();
        }
    }
}
