/*
 * Contract for loading and serving static configuration. LoadAll and the separate Load methods
 * fill the data. Getters then return configs for gameplay, card animation, holders, colors, audio
 * mixers, window prefabs, jokers, sound, music, levels and dialogs. Lookups are keyed by enum ids
 * or by a figure number.
 */
using Code.Audio;
using Code.Gameplay.Windows;
using Game.GameStates.GameCore.Configs;
using UnityEngine;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Configs;
using Code.Gameplay.Holder.Configs;

namespace Code.Gameplay.StaticData
{
    public interface IStaticDataService
    {
        void LoadAll();
        GameplayConfig GetGameplayConfig();
        AnimationCardConfig GetAnimationCardConfig();
        CardHolderConfig GetCardHolderConfig();
        ColorsPlayingCardConfig GetColorsPlayingCardConfig();
        void LoadAudioMixers();
        void LoadGameplayConfig();
        void LoadAnimationCardConfig();
        void LoadCardHolderConfig();
        void LoadPlayingCardColorsConfig();
        AudioMixers GetAudioMixers();
        GameObject GetWindowPrefab(WindowId id);
        /// <summary>
        /// The image set is chosen by an int figure value rather than an enum id.
        /// </summary>
        PlayingCardImagesConfig GetImagesPlayingCard(int figure);
        JokerConfig GetJokerConfig(JokerTypeId jokerTypeId);
        SfxConfig GetSfxConfig(SfxTypeId id);
        MusicConfig GetMusicConfig(MusicTypeId id);
        int ReadyCountHeroes { get; }
        int MaxLevel();
        float ExperienceForLevel(int level);
        Code.Gameplay.Levels.Config.LevelsConfig GetLevelsConfig();
        Code.Gameplay.Dialog.DialogsConfig GetDialogsConfig();
    }
}
