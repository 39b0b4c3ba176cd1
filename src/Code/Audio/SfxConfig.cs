/*
 * Asset made from the Create menu that pairs a sound effect category with the clip played for it.
 */
using UnityEngine;

namespace Code.Audio
{
    [CreateAssetMenu(menuName = "Rallara/Sfx Config", fileName = "NameSfx")]
    public class SfxConfig : ScriptableObject
    {
        public SfxTypeId SfxTypeId;
        public AudioClip AudioClip;
    }
}
