/*
 * Fading win screen with a restart button. Awake hooks up the button and makes the canvas group
 * invisible and click-through. Show fades the group in and makes it interactive; Hide fades it
 * out, deactivates the object and then calls the optional callback. Only one fade tween exists at
 * a time, and it is killed on destroy along with the button listener.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Code.Gameplay.Lose.Behaviours
{
    public class WinWindow : MonoBehaviour
    {
        [SerializeField]
        public Button ButtonAgain;

        [SerializeField]
        public CanvasGroup CanvasGroup;

        [SerializeField]
        private float _showDuration = 0.5f;

        [SerializeField]
        private float _hideDuration = 0.3f;

        private Tween _fadeTween;

        public event Action OnRestartClicked;

        private void Awake()
        {
            ButtonAgain.onClick.AddListener(HandleRestartClick);

            if (CanvasGroup != null)
            {
                // The window starts fully transparent and lets clicks pass through until Show is
                // called.
                CanvasGroup.alpha = 0f;
                CanvasGroup.interactable = false;
                CanvasGroup.blocksRaycasts = false;
            }
        }

        private void HandleRestartClick()
        {
            OnRestartClicked?.Invoke();
        }

        public void Show()
        {
            // Killing the running fade stops an earlier Hide from deactivating the window once it
            // is visible again.
            _fadeTween?.Kill();

            if (CanvasGroup != null)
            {
                CanvasGroup.interactable = true;
                CanvasGroup.blocksRaycasts = true;
                _fadeTween = CanvasGroup.DOFade(1f, _showDuration).SetEase(Ease.OutCubic);
            }
        }

        /// <summary>
        /// The callback runs only after the object is deactivated, whether a canvas group is
        /// present or not.
        /// </summary>
        public void Hide(Action onComplete = null)
        {
            _fadeTween?.Kill();

            if (CanvasGroup != null)
            {
                _fadeTween = CanvasGroup.DOFade(0f, _hideDuration)
                    .SetEase(Ease.InQuad)
                    .OnComplete(() =>
                    {
                        gameObject.SetActive(false);
                        onComplete?.Invoke();
                    });
            }
            else
            {
                gameObject.SetActive(false);
                onComplete?.Invoke();
            }
        }

        /// <summary>
        /// Kills the tween so it cannot touch this object after destruction, and detaches the
        /// restart listener.
        /// </summary>
        private void OnDestroy()
        {
            _fadeTween?.Kill();
            _fadeTween = null;
            ButtonAgain.onClick.RemoveListener(HandleRestartClick);
        }
    }
}
