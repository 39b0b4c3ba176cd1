/*
 * One card of a fixed hand. Inspector sliders keep nominal and color in 1..4 and figure in 1..5.
 */
using UnityEngine;

namespace Code.Gameplay.Levels.Config
{
    [System.Serializable]
    public class PlayingCardConfig
    {
        [Range(1, 4)] 
        public int Nominal;
        
        [Range(1, 4)] 
        public int Color;
        
        [Range(1, 5)] 
        public int Figure;
    }
}
