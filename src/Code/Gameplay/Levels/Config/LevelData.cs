/*
 * Serializable settings for one level: its number, target score, station name and an optional
 * fixed starting hand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Code.Gameplay.Levels.Config
{
    [System.Serializable]
    public class LevelData
    {
        /// <summary>
        /// The service finds a level by matching this number, not by its position in the list.
        /// </summary>
        public int NumberLevel;
        public int TargetScore;
        public string NameStation;
        
        [Header("Hand Settings")]
        [Tooltip("Если true — рука берётся из конфига, иначе генерируется случайно")]
        public bool IsDeterminate;
        
        [Tooltip("Карты для детерминированной руки")]
        public List<PlayingCardConfig> DeterminateHand;
    }
}
