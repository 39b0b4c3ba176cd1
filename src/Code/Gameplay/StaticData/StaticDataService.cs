/*
 * Loads game configuration assets from Unity Resources once, in the constructor, and serves them
 * from memory afterwards. Single assets such as the gameplay, levels and dialogs configs are kept
 * as fields. Music, sound effect, card image, joker and window configs are indexed into
 * dictionaries by their id. Dictionary lookups throw when the id is missing, whereas the
 * single-asset getters simply return whatever Resources.Load gave, which is null when nothing
 * exists at the path.
 */
namespace Code.Gameplay.StaticData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Code.Audio;
    using Code.Gameplay.Cards;
    using Code.Gameplay.Cards.Configs;
    using Code.Gameplay.Dialog;
    using Code.Gameplay.Holder.Configs;
    using Code.Gameplay.Levels.Config;
    using Code.Gameplay.Windows;
    using Code.Gameplay.Windows.Configs;
    using Game.GameStates.GameCore.Configs;
    using UnityEngine;

    public class StaticDataService : IStaticDataService
    {
        private Dictionary<WindowId, GameObject> _windowById;
        private Dictionary<SfxTypeId, SfxConfig> _sfxById;
        private Dictionary<MusicTypeId, MusicConfig> _musicConfigById;
        private AudioMixers _audioMixers;
        private GameplayConfig _gameplayConfig;
        private AnimationCardConfig _animationCardConfig;
        private CardHolderConfig _cardHolderConfig;
        private LevelsConfig _levelsConfig;
        private Dictionary<int, PlayingCardImagesConfig> _imagesPlayingCards;
        private ColorsPlayingCardConfig _colorsPlayingCardConfig;
        private Dictionary<JokerTypeId, JokerConfig> _jokerConfigs;
        private DialogsConfig _dialogsConfig;

        /// <summary>
        /// Because everything loads eagerly here, the service can be used right after construction.
        /// Calling LoadAll again reassigns every field.
        /// </summary>
        public StaticDataService() => LoadAll();

        /// <summary>
        /// A fixed number, not read from any config.
        /// </summary>
        public int ReadyCountHeroes => 15;

        /// <summary>
        /// The steps don't depend on each other. An empty folder for a LoadAll-based step yields an
        /// empty dictionary, but a missing windows config makes LoadWindow throw, because it reads
        /// WindowConfigs from the null result.
        /// </summary>
        public void LoadAll()
        {
            LoadWindow();
            LoadAudioMixers();
            LoadMusic();
            LoadSfx();
            LoadGameplayConfig();
            LoadAnimationCardConfig();
            LoadCardHolderConfig();
            LoadPlayingCardImages();
            LoadPlayingCardColorsConfig();
            LoadJokerConfigs();
            LoadLevelsConfig();
            LoadDialogsConfig();
        }

        public GameplayConfig GetGameplayConfig() => _gameplayConfig;

        public LevelsConfig GetLevelsConfig() => _levelsConfig;

        /// <summary>
        /// Counts the entries in the levels list, whatever their NumberLevel values are; for
        /// example, 12 entries give 12.
        /// </summary>
        public int MaxLevel() => _levelsConfig.Levels.Count;

        /// <summary>
        /// Find returns the first level whose NumberLevel matches. With no match it returns the
        /// element type's default, so an unknown level either throws or reads a default
        /// TargetScore, depending on that type.
        /// </summary>
        public float ExperienceForLevel(int level) => _levelsConfig.Levels.Find(a => a.NumberLevel == level).TargetScore;

        public AnimationCardConfig GetAnimationCardConfig() => _animationCardConfig;

        public CardHolderConfig GetCardHolderConfig() => _cardHolderConfig;

        public ColorsPlayingCardConfig GetColorsPlayingCardConfig() => _colorsPlayingCardConfig;

        /// <summary>
        /// ToDictionary throws ArgumentException if two assets in the folder share a MusicTypeId,
        /// so each id must appear only once; the sound effect, card image, joker and window loaders
        /// follow the same rule for their keys.
        /// </summary>
        private void LoadMusic()
            => _musicConfigById = Resources.LoadAll<MusicConfig>("Configs/Audio/MusicConfigs")
                .ToDictionary(x => x.MusicTypeId, x => x);

        private void LoadSfx() =>
            _sfxById = Resources.LoadAll<SfxConfig>("Configs/Audio/SfxConfigs")
                .ToDictionary(x => x.SfxTypeId, x => x);

        public void LoadAudioMixers()
            => _audioMixers = Resources.Load<AudioMixers>("Configs/Audio/Mixers/AudioMixers");

        public void LoadGameplayConfig()
            => _gameplayConfig = Resources.Load<GameplayConfig>("Configs/GameplayConfig");

        public void LoadAnimationCardConfig()
            => _animationCardConfig = Resources.Load<AnimationCardConfig>("Configs/AnimationCardConfig");

        public void LoadCardHolderConfig()
            => _cardHolderConfig = Resources.Load<CardHolderConfig>("Configs/CardHolderConfig");

        public void LoadLevelsConfig()
            => _levelsConfig = Resources.Load<LevelsConfig>("Configs/LevelsConfig");

        public void LoadDialogsConfig()
            => _dialogsConfig = Resources.Load<DialogsConfig>("Configs/DialogsConfig");

        public DialogsConfig GetDialogsConfig() => _dialogsConfig;

        public void LoadPlayingCardColorsConfig()
            => _colorsPlayingCardConfig = Resources.Load<ColorsPlayingCardConfig>("Configs/PlayingCardColorsConfig");

        public AudioMixers GetAudioMixers() => _audioMixers;

        private void LoadWindow() =>
            _windowById = Resources.Load<WindowsConfig>("Configs/Windows/windowConfig").WindowConfigs
                .ToDictionary(a => a.Id, a => a.Prefab);

        /// <summary>
        /// Keyed by each asset's TypeFigure, which is the number that GetImagesPlayingCard later
        /// looks up.
        /// </summary>
        private void LoadPlayingCardImages() =>
            _imagesPlayingCards = Resources.LoadAll<PlayingCardImagesConfig>("Configs/PlayingCardImages")
                .ToDictionary(a => a.TypeFigure, a => a);

        private void LoadJokerConfigs()=>
            _jokerConfigs = Resources.LoadAll<JokerConfig>("Configs/JokerConfigs")
                .ToDictionary(a => a.JokerTypeId, a => a);

        /// <summary>
        /// Unlike the plain getters, this lookup and the ones below throw a general Exception that
        /// names the missing id, instead of returning null.
        /// </summary>
        public JokerConfig GetJokerConfig(JokerTypeId jokerTypeId)
        {
            if (_jokerConfigs.TryGetValue(jokerTypeId, out JokerConfig jokerConfig))
                return jokerConfig;

            throw new Exception($"JokerConfig {jokerTypeId} was not found");
        }

        public GameObject GetWindowPrefab(WindowId id)
        {
            if (_windowById.TryGetValue(id, out GameObject window))
                return window;

            throw new Exception($"Window {id} was not found");
        }

        public PlayingCardImagesConfig GetImagesPlayingCard(int figure)
        {
            if (_imagesPlayingCards.TryGetValue(figure, out PlayingCardImagesConfig playingCardImagesConfig))
                return playingCardImagesConfig;

            throw new Exception($"Figure {figure} was not found");
        }

        public SfxConfig GetSfxConfig(SfxTypeId id)
        {
            if (_sfxById.TryGetValue(id, out var sfx))
                return sfx;

            throw new Exception($"Sfx {id} was not found");
        }

        public MusicConfig GetMusicConfig(MusicTypeId id)
        {
            if (_musicConfigById.TryGetValue(id, out var musicConfig))
                return musicConfig;

            throw new Exception($"Music {id} was not found");
        }
    }
}
