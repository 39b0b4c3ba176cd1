/*
 * Asset pairing a TypeFigure value with a main sprite and a list of small sprites; SmallImages
 * starts empty, since 4 is only its capacity.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Code.Gameplay.Cards.Configs
{
    [CreateAssetMenu(fileName = "Singularity/PlayingCardImagesConfig", menuName = "Singularity/PlayingCardImagesConfig", order = 0)]
    public class PlayingCardImagesConfig : ScriptableObject
    {
        [SerializeField] public int TypeFigure;
        [SerializeField] public Sprite MainImage;
        [SerializeField] public List<Sprite> SmallImages = new List<Sprite>(4);
    }
}
