/*
 * Asset made from the Create menu that holds one AudioMixer for music and one for sound effects,
 * set in the inspector.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Code.Audio
{
    [CreateAssetMenu(menuName = "Rallara/Audio Mixers", fileName = "Audio Mixers")]
    public class AudioMixers : ScriptableObject
    {
        [SerializeField] public AudioMixer MusicMixer;
        [SerializeField] public AudioMixer SfxMixer;
    }
}
