/*
 * Asset holding the four card colours, with GetColor mapping the codes 1 to 4 onto Red, Green,
 * Blue and Yellow.
 */
using UnityEngine;

namespace Code.Gameplay.Cards.Configs
{
    [CreateAssetMenu(fileName = "PlayingCardColorsConfig", menuName = "Singularity/PlayingCardColorsConfig")]
    public class ColorsPlayingCardConfig : ScriptableObject
    {
        [SerializeField] public Color Red;
        [SerializeField] public Color Green;
        [SerializeField] public Color Blue;
        [SerializeField] public Color Yellow;

        public Color GetColor(int color)
        {
            // Any other code, 0 included, throws ArgumentOutOfRangeException.
            return color switch
            {
                1 => Red,
                2 => Green,
                3 => Blue,
                4 => Yellow,
                _ => throw new System.ArgumentOutOfRangeException(nameof(color), color, null)
            };
        }
    }
}
