/*
 * Asset made from the Create menu that pairs a music category with the clip to play for it and a
 * volume value.
 */
using UnityEngine;

namespace Code.Audio
{
    [CreateAssetMenu(
        menuName = "Rallara/Music Config",
        fileName = "MusicConfig")]
    public class MusicConfig : ScriptableObject
    {
        public MusicTypeId MusicTypeId;
        public AudioClip AudioClip;

        public float Volume;
    }
}
