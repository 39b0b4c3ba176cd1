/*
 * Project-wide Zenject installer: InstallBindings registers game states, windows, translation,
 * gameplay systems, performers, audio and factories as singletons, most marked NonLazy so they are
 * built with the container rather than on first request. The installer also binds itself, which
 * makes Zenject call Initialize after installation; Initialize enters the bootstrap state and
 * hands control to the state flow. It doubles as a coroutine runner, letting plain services
 * schedule delayed work on this MonoBehaviour through DelayRun.
 */
using Code.Gameplay;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Factory;
using Code.Gameplay.Cards.Services;
using Code.Gameplay.Cards.Systems;
using Code.Gameplay.Coins;
using Code.Gameplay.DrawHand;
using Code.Gameplay.Enemy.Performers;
using Code.Gameplay.Enemy.Systems;
using Code.Gameplay.Holder.Systems;
using Code.Gameplay.Hint;
using Code.Gameplay.Jokers;
using Code.Gameplay.Jokers.Actions;
using Code.Gameplay.Levels;
using Code.Gameplay.Placement;
using Code.Gameplay.Windows;
using Code.Infrastructure.AssetManagement;
using Code.Infrastructure.Identifiers;
using Code.Infrastructure.Loading;
using Code.Infrastructure.States;
using Code.MainMenu;
using Game.GameState.MainMenu;
using Game.Infrastructure.Services;
using Game.Infrastructure.Services.Translate;
using Game.Infrastructure.StateMachine;
using System;
using System.Collections;
using UnityEngine;
using Zenject;
using Code.Gameplay.Actions;
using Code.Infrastructure;
using Code.Gameplay.Common.Random;
using Code.Gameplay.StaticData;
using Game.GameState.Loading;
using Game.Extensions;

namespace Game.GameState.Bootstrap.Scripts
{
    public class BootstrapInstaller : MonoInstaller, ICoroutineRunner, IInitializable
    {
        [SerializeField] private ICoroutineRunner _coroutineRunnerPrefab;
        [Space]
        [SerializeField] private TextAsset _csvTranslate;
        [Space]
        [SerializeField] private GlobalAudioHolder _globalAudioPrefab;
        public override void InstallBindings()
        {
            // NonLazy makes Zenject construct the save/load service when the container is built,
            // even if no class asks for it.
            Container.Bind<SaveLoadService>().AsSingle().NonLazy();

            SetTargetFrameRate();

            BindGameStates();
            BindStaticData();

            BindWindows();
            
            BindTranslate();
            BindSceneProviders();
            BindCommonServices();

            BindEntityIndices();
            BindGameplayServices();
            BindContexts();
            BindInfrastructureServices();
            BindAssetManagementServices();

            BindGameplayFactories();
            BindSystemFactory();
            BindUiFactory();

            BindProgressServices();
            
            BindAudio();
          
            

            // Registers this instance as IInitializable and ICoroutineRunner, so Zenject calls
            // Initialize after installation and services requesting ICoroutineRunner reach
            // DelayRun.
            Container.BindInterfacesAndSelfTo<BootstrapInstaller>().FromInstance(this);
            
            // MainMenuInitializer writes the scene's play button into this same MainMenuProvider
            // instance that anything resolving IMainMenuProvider reads.
            Container.Bind<IMainMenuProvider>().To<MainMenuProvider>().AsSingle().NonLazy();
            Container.Bind<IGameplayProvider>().To<GameplayProvider>().AsSingle().NonLazy();
            Container.Bind<ICardFactory>().To<CardFactory>().AsSingle().NonLazy();
            Container.Bind<IContentCardVisualFactory>().To<ContentCardVisualFactory>().AsSingle().NonLazy();
            Container.Bind<ITransferCardService>().To<TransferCardService>().AsSingle().NonLazy();
            Container.Bind<ICalculateScoreService>().To<CalculateScoreService>().AsSingle().NonLazy();
            Container.Bind<ICoinService>().To<CoinService>().AsSingle().NonLazy();
            Container.Bind<IHintService>().To<HintService>().AsSingle().NonLazy();
            Container.Bind<JokerHintSystem>().AsSingle().NonLazy();
        }

        private void BindSceneProviders()
        {
        
        }

        private void BindTranslate()
        {
            // WithArguments feeds the CSV asset to the TranslateService constructor while its
            // other parameters are injected; it is exposed under its concrete type and every
            // interface.
            Container.BindInterfacesAndSelfTo<TranslateService>().AsSingle().WithArguments(_csvTranslate).NonLazy();
        }

        /// <summary>
        /// The coroutine runs on this installer's GameObject, so it stops if that object is
        /// destroyed or deactivated.
        /// </summary>
        public Coroutine DelayRun(float time, Action action)
        {
            return StartCoroutine(DelayRunCor(time, action));
        }

        private IEnumerator DelayRunCor(float time, Action action)
        {
            yield return new WaitForSeconds(time);
            // The null yield pushes the action one frame past the scaled-time wait; a null action
            // is skipped.
            yield return null;
            action?.Invoke();
        }

        private void BindWindows()
        {
            Container.Bind<IWindowFactory>().To<WindowFactory>().AsSingle().NonLazy();
            Container.Bind<IWindowService>().To<WindowService>().AsSingle().NonLazy();
        }

        private void BindStaticData()
        {
            Container.Bind<IStaticDataService>().To<StaticDataService>().AsSingle().NonLazy();
        }

        private void SetTargetFrameRate()
        {
            Application.targetFrameRate = 60;
        }

        private void BindGameStates()
        {
            // Each state is one eager instance bound by concrete type; the machine itself is lazy
            // and built no later than Initialize resolves it.
            Container.BindInterfacesAndSelfTo<GameStateMachine>().AsSingle();
            Container.Bind<GameStateFactory>().AsSingle().NonLazy();
            Container.Bind<BootstrapState>().AsSingle().NonLazy();
            Container.Bind<MainMenuState>().AsSingle().NonLazy();
            Container.Bind<InitGameplayState>().AsSingle().NonLazy();
            Container.Bind<LoadingGameState>().AsSingle().NonLazy();
            
            Container.Bind<LoadingHomeScreenState>().AsSingle().NonLazy();
            Container.Bind<LongLoadingHomeScreenState>().AsSingle().NonLazy();
            Container.Bind<PlacementCardState>().AsSingle().NonLazy();
            Container.Bind<CalculateScoreState>().AsSingle().NonLazy();
            Container.Bind<LoseGameState>().AsSingle().NonLazy();
            Container.Bind<WinGameState>().AsSingle().NonLazy();
            
            Container.Bind<DialogState>().AsSingle().NonLazy();
            Container.Bind<FinalDialogState>().AsSingle().NonLazy();

        }

        private void BindAudio()
        {
            // Instantiated during installation rather than on resolve because its SFX and music
            // sources are needed now as AudioService arguments; the null parent keeps it a root
            // object, which DontDestroyOnLoad requires.
            var globalAudioHolder = Container.InstantiatePrefabForComponent<GlobalAudioHolder>(_globalAudioPrefab, Vector3.zero, Quaternion.identity, null);
            DontDestroyOnLoad(globalAudioHolder.gameObject);
            // AudioService stays lazy; the sources it receives live on the preserved holder, so
            // they outlast scene changes.
            Container.Bind<IAudioService>().To<AudioService>().AsSingle().WithArguments(globalAudioHolder.SfxSource, globalAudioHolder.MusicSource);
        }

        private void BindUiFactory()
        {
           

        }

        private void BindProgressServices()
        {
          
        }

        private void BindEntityIndices()
        {
            
        }

        private void BindGameplayServices()
        {
            Container.Bind<IGameActionService>().To<GameActionService>().AsSingle().NonLazy();
            // Registered under every interface they implement, so Zenject lifecycle interfaces
            // such as ITickable would be driven by the container; NonLazy creates them at startup.
            Container.BindInterfacesAndSelfTo<SetUnderPointerCardHolderSystem>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<PlayingCardMoveCellSystem>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<JokerCardMoveCellSystem>().AsSingle().NonLazy();
            // These joker bindings, the level service and the performers below are lazy: built on
            // first resolve, then reused.
            Container.Bind<IJokerEffectFactory>().To<JokerEffectFactory>().AsSingle();
            Container.Bind<IJokerEffectService>().To<JokerEffectService>().AsSingle();
            
            Container.Bind<ILevelService>().To<LevelsService>().AsSingle();
            
            BindPerformers();
        }

        private void BindPerformers()
        {
            Container.Bind<PlacementCardPerformer>().AsSingle();
            Container.Bind<DrawPlayingHandPerformer>().AsSingle();
            Container.Bind<CalculateScoreGameActionPerformer>().AsSingle();
            Container.Bind<CalculateScoreCardRowGameActionPerformer>().AsSingle();
            Container.Bind<CalculateScoreCardGameActionPerformer>().AsSingle();
            
            Container.Bind<EnemyMiniGamePerformer>().AsSingle();
            
            Container.Bind<IEnemyReactionSystem>().To<EnemyReactionSystem>().AsSingle();

            Container.Bind<JokerActivatePerformer>().AsSingle();
        }

        private void BindCommonServices()
        {
            Container.Bind<IRandomService>().To<UnityRandomService>().AsSingle();
            Container.Bind<ISceneLoader>().To<SceneLoader>().AsSingle();
        }

        private void BindContexts()
        {

        }

        private void BindSystemFactory()
        {
           
           
        }

        private void BindGameplayFactories()
        {
          
        }

        private void BindAssetManagementServices()
        {
            Container.Bind<IAssetProvider>().To<AssetProvider>().AsSingle();
        }

        private void BindInfrastructureServices()
        {
            Container.Bind<IIdentifierService>().To<IdentifierService>().AsSingle();
        }

        /// <summary>
        /// Entering BootstrapState here starts the game flow; without the self-binding above,
        /// Zenject never calls this and no state is entered.
        /// </summary>
        public void Initialize()
        {
            Container.Resolve<GameStateMachine>().Enter<BootstrapState>();
        }
    }
}
