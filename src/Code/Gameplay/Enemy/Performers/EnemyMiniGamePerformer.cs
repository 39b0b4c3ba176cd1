/*
 * Runs one enemy mini-game as a coroutine step: it takes a sequence number from the gameplay
 * provider, waits a fixed delay, then opens the reaction mini-game window. It starts the game and
 * polls the window each frame until it reports completion. The window's result is copied onto the
 * action and applied to the score and coin services, and then the window is closed.
 */
using System.Collections;
using Code.Gameplay.Actions;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Coins;
using Code.Gameplay.Enemy.Actions;
using Code.Gameplay.Enemy.Behaviours;
using Code.Gameplay.Windows;
using UnityEngine;

namespace Code.Gameplay.Enemy.Performers
{
    /// <summary>
    /// Performer для EnemyMiniGameAction - запускает мини-игру и ждёт результата
    /// </summary>
    public class EnemyMiniGamePerformer : IGameActionPerformer<EnemyMiniGameAction>
    {
        /// <summary>
        /// Seconds passed to WaitForSeconds, so the pause runs on scaled game time.
        /// </summary>
        private const float DelayBeforeWindow = 1f; // Задержка перед открытием окна (сек)

        private readonly IWindowService _windowService;
        private readonly ICalculateScoreService _calculateScoreService;
        private readonly ICoinService _coinService;
        private readonly IGameplayProvider _gameplayProvider;

        public EnemyMiniGamePerformer(
            IWindowService windowService,
            ICalculateScoreService calculateScoreService,
            ICoinService coinService,
            IGameplayProvider gameplayProvider)
        {
            _windowService = windowService;
            _calculateScoreService = calculateScoreService;
            _coinService = coinService;
            _gameplayProvider = gameplayProvider;
        }

        public IEnumerator Perform(EnemyMiniGameAction action)
        {
            // The number is read before the increment, so if MiniGameCount is 3 this game runs as
            // #3 and the next one sees 4. The counter advances even when the window later cannot
            // be obtained.
            int gameNumber = _gameplayProvider.MiniGameCount;
            _gameplayProvider.IncrementMiniGameCount();

            Debug.Log($"{nameof(EnemyMiniGamePerformer)}: Starting mini-game #{gameNumber}, waiting {DelayBeforeWindow}s...");

            // Ждём перед открытием окна
            yield return new WaitForSeconds(DelayBeforeWindow);

            // Открываем окно через WindowService
            _windowService.Open(WindowId.EnemyReactionMiniGame);
            // Open must come before Get. If the returned window is not an
            // EnemyReactionMiniGameWindow, the cast yields null and the coroutine stops below
            // without applying any result.
            EnemyReactionMiniGameWindow window = _windowService.Get(WindowId.EnemyReactionMiniGame) as EnemyReactionMiniGameWindow;

            if (window == null)
            {
                Debug.LogError($"{nameof(EnemyMiniGamePerformer)}: Failed to get {nameof(EnemyReactionMiniGameWindow)}");
                yield break;
            }

            // Ждём один кадр для завершения инициализации
            yield return null;

            // Запускаем мини-игру с номером
            window.StartMiniGame(gameNumber);

            // Ждём пока окно не завершит мини-игру
            while (!window.IsCompleted)
            {
                // Polls once per frame and stays here as long as IsCompleted is false.
                yield return null;
            }

            // Получаем результат
            float caughtPosition = window.CaughtPosition;
            MiniGameResult result = window.Result;

            // Сохраняем результат в action для возможного использования
            action.CaughtPosition = caughtPosition;
            // Success counts only a positive coin change, so score changes alone leave it false.
            action.Success = result.CoinsChange > 0;

            Debug.Log($"{nameof(EnemyMiniGamePerformer)}: Player caught at {caughtPosition:F2}, result: {result}");

            // Применяем результат
            if (result.BaseScoreChange != 0)
            {
                // Base and mult changes are applied whenever they are non-zero, so negative values
                // pass through. Coins below are added only when positive.
                _calculateScoreService.AddBaseScore(result.BaseScoreChange);
                Debug.Log($"{nameof(EnemyMiniGamePerformer)}: Base score changed by {result.BaseScoreChange}");
            }

            if (result.MultScoreChange != 0)
            {
                _calculateScoreService.AddMultScore(result.MultScoreChange);
                Debug.Log($"{nameof(EnemyMiniGamePerformer)}: Mult score changed by {result.MultScoreChange}");
            }

            if (result.CoinsChange > 0)
            {
                _coinService.AddCoins(result.CoinsChange);
                Debug.Log($"{nameof(EnemyMiniGamePerformer)}: Added {result.CoinsChange} coins");
            }

            // Закрываем окно
            _windowService.Close(WindowId.EnemyReactionMiniGame);

            Debug.Log($"{nameof(EnemyMiniGamePerformer)}: Mini-game completed");
        }
    }
}
