/*
 * Keeps two inspector-assigned audio sources alive across scene loads and exposes them read-only.
 */
using UnityEngine;

public class GlobalAudioHolder : MonoBehaviour
{
  [SerializeField]
  private AudioSource _sfxSource;
  [SerializeField]
  private AudioSource _musicSource;

  public AudioSource SfxSource => _sfxSource;
  public AudioSource MusicSource => _musicSource;

  private void Awake()
  {
    DontDestroyOnLoad(gameObject);
  }
}
