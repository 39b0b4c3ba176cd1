using UnityEngine;
using System;
using Code.Audio;

/// <summary>
/// Music and sound effects are separate channels, each with its own on/off state, volume and change
/// event.
/// </summary>
public interface IAudioService
{
    #region High Level
    
    /// <summary>
    /// Воспроизводит клип через OneShot (без музыкального канала).
    /// </summary>
    void PlayOneShot(AudioClip clip, float volume = 1f);

    /// <summary>
    /// Возвращает включён ли SFX-канал.
    /// </summary>
    bool SfxIsActive { get; }

    /// <summary>
    /// Возвращает включена ли музыка.
    /// </summary>
    bool MusicIsActive { get; }

    #endregion
    #region Common & System
        /// <summary>
        /// Инициализация аудио-сервиса.
        /// </summary>
        void Init();

        #region Music
            /// <summary>
            /// Событие изменения состояния музыки.
            /// </summary>
            event Action<bool> ChangedActiveMusic;

            /// <summary>
            /// Переключает включён/выключен звук.
            /// </summary>
            void FlipActiveMusic();

            /// <summary>
            /// Устанавливает активность музыки.
            /// </summary>
            void SetActiveMusic(bool value);
        #endregion

        #region Sfx

            /// <summary>
            /// Событие изменения состояния SFX.
            /// </summary>
            event Action<bool> ChangedActiveSfx;

            /// <summary>
            /// Переключает включены/выключены эффекты.
            /// </summary>
            void FlipActiveSfx();

            /// <summary>
            /// Устанавливает активность SFX.
            /// </summary>
            void SetActiveSfx(bool value);
        #endregion
    #endregion

    #region Low Level
        #region SFX
    /// <summary>
    /// Проигрывает SFX по enum-идентификатору.
    /// </summary>
    void PlaySfx(SfxTypeId sfxTypeId);
        #endregion

        #region Music
    /// <summary>
    /// Воспроизводит музыкальный клип.
    /// </summary>
    void PlayMusic(AudioClip clip, float volume = 1f, bool loop = true);

    /// <summary>
    /// Воспроизводит музыку главного меню.
    /// </summary>
    void PlayHomeScreenMusic();

    /// <summary>
    /// Воспроизводит игровую музыку.
    /// </summary>
    void PlayGameCoreMusic();

    /// <summary>
    /// Останавливает музыку.
    /// </summary>
    void StopMusic();

    /// <summary>
    /// Поставить музыку на паузу.
    /// </summary>
    void PauseMusic();

    /// <summary>
    /// Возобновляет проигрывание музыки.
    /// </summary>
    void ResumeMusic();
        #endregion
    #endregion

    #region Volume
        /// <summary>
        /// Устанавливает громкость музыки.
        /// </summary>
        void SetMusicVolume(float volume);
        /// <summary>
        /// Устанавливает громкость SFX.
        /// </summary>
        void SetSfxVolume(float volume);
        #endregion

    /// <summary>
    /// Полная инициализация аудио-системы.
    /// </summary>
    void Initialize();
}
