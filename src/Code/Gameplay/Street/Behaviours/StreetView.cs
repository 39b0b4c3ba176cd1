/*
 * Scrolls a street image by feeding a growing offset into the _ScrollOffset property of its
 * material. Starting and stopping tween the scroll speed up or down rather than switching it on
 * and off. Update adds speed times frame time to the offset while scrolling is flagged.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Code.Gameplay.Street.Behaviours
{
    public class StreetView : MonoBehaviour
    {
        [SerializeField]
        private float _scrollSpeed = 0.3f;

        [SerializeField]
        private float _accelerationDuration = 0.8f;

        [SerializeField]
        private float _decelerationDuration = 0.3f;

        [SerializeField]
        public Image Image;

        private static readonly int ScrollOffsetProperty = Shader.PropertyToID("_ScrollOffset");
        private Material _instanceMaterial;
        private Tween _scrollTween;
        private float _currentOffset;
        private float _currentSpeed;
        private bool _isScrolling;

        private void Awake()
        {
            if (Image != null && Image.material != null)
            {
                // The material is copied so the offset changes only this image and not the shared
                // material asset; OnDestroy destroys the copy.
                _instanceMaterial = Instantiate(Image.material);
                Image.material = _instanceMaterial;
                _instanceMaterial.SetFloat(ScrollOffsetProperty, 0);
            }
        }

        private void Update()
        {
            if (!_isScrolling || _instanceMaterial == null)
                return;

            // At the default full speed of 0.3, the offset grows by 0.3 per second, which is 0.005
            // in a 1/60 s frame.
            _currentOffset += _currentSpeed * Time.deltaTime;
            _instanceMaterial.SetFloat(ScrollOffsetProperty, _currentOffset);
        }

        public void StartScrolling()
        {
            if (_instanceMaterial == null)
                return;

            _scrollTween?.Kill();
            _isScrolling = true;

            // Speed rises from its current value, so restarting during a slow-down carries on
            // smoothly. Killing the old tween also drops its OnComplete, so _isScrolling stays
            // true.
            _scrollTween = DOTween.To(() => _currentSpeed, x => _currentSpeed = x, _scrollSpeed, _accelerationDuration)
                .SetEase(Ease.OutCubic);
        }

        public void StopScrolling()
        {
            if (!_isScrolling)
                return;
            
            _scrollTween?.Kill();

            // The flag is cleared only when the slow-down finishes, so Update keeps moving the
            // image while the speed falls to 0.
            _scrollTween = DOTween.To(() => _currentSpeed, x => _currentSpeed = x, 0, _decelerationDuration)
                .SetEase(Ease.OutQuad)
                .OnComplete(() => _isScrolling = false);
        }

        private void OnDestroy()
        {
            _scrollTween?.Kill();
            _scrollTween = null;

            if (_instanceMaterial != null)
            {
                Destroy(_instanceMaterial);
                _instanceMaterial = null;
            }
        }
    }
}
