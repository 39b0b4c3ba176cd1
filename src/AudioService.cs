/*
 * Plays sound effects and music through two injected AudioSource objects, and turns each channel
 * on or off by driving a "Volume" parameter on the music and effects mixers taken from static
 * data. The on/off flags live in the saved user settings, reached through the save service. Each
 * flag change sets the mixer, stores the flag, raises its event and saves. Initialize must run
 * before any volume setter, because the mixers are null until it loads them; Init runs it and then
 * reapplies the stored flags.
 */
using System;
using Code.Audio;
using Code.Gameplay.StaticData;
using Game.Infrastructure.Services;
using UnityEngine;
using Zenject;

public class AudioService : IAudioService, IInitializable
{
  private readonly IStaticDataService _staticDataService;
  private readonly SaveLoadService _saveLoadService;
  private readonly AudioSource _sfxSource;
  private readonly AudioSource _musicSource;
  private AudioMixers _audioMixers;

  public AudioService(IStaticDataService staticDataService, SaveLoadService saveLoadService, AudioSource sfxSource, AudioSource musicSource)
  {
    _staticDataService = staticDataService;
    _saveLoadService = saveLoadService;
    _sfxSource = sfxSource;
    _musicSource = musicSource;
  }

  public void PlayOneShot(AudioClip clip, float volume = 1f)
  {
    // Muted effects are skipped here as well as silenced at the mixer, so no one-shot is started
    // while the flag is off.
    if (SettingData.IsActiveSfx == false)
      return;
      
    _sfxSource.PlayOneShot(clip, volume);
  }
  
  public bool SfxIsActive => SettingData.IsActiveSfx;

  public bool MusicIsActive => SettingData.IsActiveMusic;

  public void Init()
  {
    Initialize();
    // Reapplying the stored flags also raises both change events and saves twice during startup.
    SetActiveMusic(SettingData.IsActiveMusic);
    SetActiveSfx(SettingData.IsActiveSfx);
  }

  public event Action<bool> ChangedActiveMusic;

  public void FlipActiveMusic() => 
    SetActiveMusic(!SettingData.IsActiveMusic);

  public void SetActiveMusic(bool value)
  {
    // Mixer volume changes before the flag is stored, so subscribers to the event see the new flag
    // and the new mixer state.
    SetMusicVolume(value ? 1 : 0);
      
    SettingData.IsActiveMusic = value;
    ChangedActiveMusic?.Invoke(value);
    _saveLoadService.Save();
  }

  public event Action<bool> ChangedActiveSfx;
  public void FlipActiveSfx() => 
    SetActiveSfx(!SettingData.IsActiveSfx);

  public void SetActiveSfx(bool value)
  {
    SetSfxVolume(value ? 1 : 0);
      
    SettingData.IsActiveSfx = value;
    ChangedActiveSfx?.Invoke(value);
    _saveLoadService.Save();
  }

  /// <summary>
  /// Read through the save service on every access, so it follows whatever UserData the service
  /// currently holds.
  /// </summary>
  private SettingGameData SettingData => _saveLoadService.UserData.SettingGameData;

  public void PlaySfx(SfxTypeId sfxTypeId)
  {
    AudioClip clip = _staticDataService.GetSfxConfig(sfxTypeId).AudioClip;
    PlayOneShot(clip);
  }

  public void PlayMusic(AudioClip clip, float volume = 1f, bool loop = true)
  {
    _musicSource.clip = clip;
    _musicSource.volume = volume;
    _musicSource.loop = loop;
    _musicSource.Play();
  }

  public void PlayHomeScreenMusic()
  {
    MusicConfig config = _staticDataService.GetMusicConfig(MusicTypeId.HomeScreen);
    // Loop is left at its default, so this track repeats.
    PlayMusic(config.AudioClip, config.Volume);
  }

  public void PlayGameCoreMusic()
  {
    MusicConfig config = _staticDataService.GetMusicConfig(MusicTypeId.Gameplay);
    PlayMusic(config.AudioClip, config.Volume);
  }

  public void StopMusic() => 
    _musicSource.Stop();

  public void PauseMusic() => 
    _musicSource.Pause();

  public void ResumeMusic() => 
    _musicSource.UnPause();

  public void SetMusicVolume(float volume)
  {
    // Lerp maps 0..1 onto -80..0 and clamps: 1 gives 0, 0 gives -80, 0.5 gives -40.
    _audioMixers.MusicMixer.SetFloat("Volume", Mathf.Lerp(-80, 0, volume));
  }

  public void SetSfxVolume(float volume)
  {
    _audioMixers.SfxMixer.SetFloat("Volume", Mathf.Lerp(-80, 0, volume));
  }

  public void Initialize()
  {
    _audioMixers = _staticDataService.GetAudioMixers();
  }
}
