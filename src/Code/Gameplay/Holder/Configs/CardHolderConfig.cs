/*
 * ScriptableObject asset, made from the asset menu, holding two animation curves with an influence
 * weight for each.
 */
using UnityEngine;

namespace Code.Gameplay.Holder.Configs
{
    [CreateAssetMenu(menuName = "Singularity/Card Holder Config", fileName = "CardHolderConfig")]
    public class CardHolderConfig : ScriptableObject
    {
        public AnimationCurve positioning;
        public AnimationCurve rotation;
        public float positioningInfluence = 0.1f;
        public float rotationInfluence = 10f;
    }
}
