/*
 * Shows the next station's name and target score, and fades the sign in or out by tweening its
 * CanvasGroup alpha with DOTween. Hide and Show share one tween handle and kill any running fade
 * first, so a call made mid-fade replaces the old fade rather than competing with it. The handle
 * is killed again when the object is destroyed.
 */
namespace Code.Gameplay.Street.Behaviours
{
    using DG.Tweening;
    using TMPro;
    using UnityEngine;

    public class NextStationSign : MonoBehaviour
    {
        [SerializeField] public CanvasGroup CanvasGroup;
        [SerializeField] public TextMeshProUGUI NextStationName;
        [SerializeField] public TextMeshProUGUI TargetScore;
        [SerializeField] private float _hideDuration = 1f;
        [SerializeField] private float _showDuration = 0.8f;

        private Tween _fadeTween;

        /// <summary>
        /// Either text field may be left unassigned, and it is then skipped.
        /// </summary>
        public void UpdateInfo(string stationName, int targetScore)
        {
            if (NextStationName != null)
                NextStationName.text = stationName;

            if (TargetScore != null)
                TargetScore.text = targetScore.ToString();
        }

        public void Hide()
        {
            _fadeTween?.Kill();
            _fadeTween = CanvasGroup
                .DOFade(0f, _hideDuration)
                .SetEase(Ease.InOutSine);
        }

        public void Show()
        {
            _fadeTween?.Kill();
            _fadeTween = CanvasGroup
                .DOFade(1f, _showDuration)
                .SetEase(Ease.OutCubic);
        }

        private void OnDestroy()
        {
            _fadeTween?.Kill();
            _fadeTween = null;
        }
    }
}
