/*
 * Base card content view exposing the shadow, shake and tilt transforms. Subclasses override Set,
 * and the base version does nothing.
 */
using UnityEngine;

namespace Code.Gameplay.Cards.Behaviours
{
    public class ContentCardVisual : MonoBehaviour
    {
        [SerializeField] public RectTransform Shadow;
        [SerializeField] public RectTransform ShakeParent;
        [SerializeField] public RectTransform TiltParent;
        public virtual void Set(CardData cardData)
        {

        }
    }
}
