/*
 * Asset data for each joker: its type id, sprite and description text, bonus base and mult score
 * values, and a price that defaults to 5.
 */
using Code.Gameplay.Cards.Behaviours;
using UnityEngine;

namespace Code.Gameplay.Cards.Configs
{
    [CreateAssetMenu(fileName = "JokerConfig", menuName = "Configs/JokerConfig")]
    public class JokerConfig : ScriptableObject
    {
        [Header("Type")]
        public JokerTypeId JokerTypeId;

        [Header("Visual")]
        public Sprite Sprite;
        [TextArea(2, 4)]
        public string Description; 

        [Header("Effect Settings")]
        public int BonusBaseScore;
        public int BonusMultScore;

        [Header("Price")]
        public int Price = 5;


    }
}
