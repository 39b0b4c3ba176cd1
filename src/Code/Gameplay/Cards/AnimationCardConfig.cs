/*
 * Holds tunable card animation values as a ScriptableObject asset that the editor's Create menu
 * can make, with fields grouped by header in the Inspector. Nothing here computes anything: the
 * fields are public, so other code reads them directly. The defaults below apply only to a newly
 * created asset, because values serialized in an existing asset override them.
 */
using DG.Tweening;
using UnityEngine;

namespace Code.Gameplay.Cards
{
    [CreateAssetMenu(fileName = "AnimationCardConfig", menuName = "Singularity/Animation Card Config", order = 0)]
    public class AnimationCardConfig : ScriptableObject
    {
        [Header("Follow Parameters")]
        [SerializeField]
        public float FollowSpeed = 25;

        [Header("Rotation Parameters")]
        [SerializeField]
        public float RotationAmount = 70;
        [SerializeField]
        public float RotationSpeed = 50;
        [SerializeField]
        public float AutoTiltAmount = 15;
        [SerializeField]
        public float ManualTiltAmount = 30;
        [SerializeField]
        public float TiltSpeed = 40;

        [Header("Scale Parameters")]
        [SerializeField]
        public bool ScaleAnimations = true;
        [SerializeField]
        public float ScaleOnHover = 1.07f;
        [SerializeField]
        public float ScaleOnSelect = 1.2f;
        [SerializeField]
        public float ScaleTransition = 0.15f;
        /// <summary>
        /// Ease is a DOTween curve type, and OutBack overshoots the target slightly before settling
        /// back on it.
        /// </summary>
        [SerializeField]
        public Ease ScaleEase = Ease.OutBack;

        [Header("Select Parameters")]
        [SerializeField]
        public float SelectPunchAmount = 20;

        [Header("Hober Parameters")]
        [SerializeField]
        public float HoverPunchAngle = 5;
        [SerializeField]
        public float HoverTransition = 0.15f;

        [Header("Swap Parameters")]
        [SerializeField]
        public bool SwapAnimations = true;
        [SerializeField]
        public float SwapRotationAngle = 20;
        [SerializeField]
        public float SwapTransition = 0.15f;
        [SerializeField]
        public int SwapVibrato = 5;
    }
}
