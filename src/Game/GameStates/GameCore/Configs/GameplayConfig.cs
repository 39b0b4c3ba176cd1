/*
 * Editor-creatable asset holding prefab references for card slots, card visuals, and playing-card
 * and joker-card visual content.
 */
using UnityEngine;

namespace Game.GameStates.GameCore.Configs
{
    [CreateAssetMenu(fileName = "GameplayConfig", menuName = "Singularity/Gameplay Config")]
    public class GameplayConfig : ScriptableObject
    {
        public GameObject SlotCard;
        public GameObject CardVisual;
        public GameObject PlayingCardVisualContent;
        public GameObject JokerCardVisualContent;
    }
}
