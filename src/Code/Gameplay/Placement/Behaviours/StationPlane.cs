/*
 * Slides a panel along its anchored Y over half a second: Show moves it to 0 and Hide moves it to
 * -400.
 */
using DG.Tweening;
using UnityEngine;

namespace Code.Gameplay.Placement.Behaviours
{
    public class StationPlane : MonoBehaviour
    {
        [SerializeField]
        public RectTransform RectTransform;
        
        public void Show()
        {
            RectTransform.DOAnchorPosY(0, 0.5f);
            
        }

        public void Hide()
        {
            RectTransform.DOAnchorPosY(-400, 0.5f);
        }
    }
}
