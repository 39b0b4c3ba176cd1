/*
 * Keeps the current level number, raises NumberLevelChanged on every change, and looks up level
 * data in the static levels config by that number.
 */
using System;
using Code.Gameplay.Levels.Config;
using Code.Gameplay.StaticData;

namespace Code.Gameplay.Levels
{
    public class LevelsService : ILevelService
    {
        private readonly IGameplayProvider _gameplayProvider;
        private readonly IStaticDataService _staticDataService;
        private int _numberLevel;

        public LevelsService(IGameplayProvider gameplayProvider, IStaticDataService staticDataService)
        {
            _staticDataService = staticDataService;
            _gameplayProvider = gameplayProvider;
        }

        public int GetTargetScore() =>
            _staticDataService.GetLevelsConfig().Levels.Find(a => a.NumberLevel == _numberLevel).TargetScore;
        /// <summary>
        /// Returns null when no entry has the current number; CurrentLevelInfoView shows the
        /// final-station text in that case.
        /// </summary>
        public LevelData GetCurrentLevelData() => _staticDataService.GetLevelsConfig().Levels.Find(a => a.NumberLevel == _numberLevel);

        public event Action<int> NumberLevelChanged;

        public void SetNumberLevel(int numberLevel)
        {
            _numberLevel = numberLevel;
            NumberLevelChanged?.Invoke(numberLevel);
        }

        public void IncNumberLevel()
        {
            // The event carries the number after it has been incremented.
            _numberLevel++;
            NumberLevelChanged?.Invoke(_numberLevel);
        }

        public int GetNumberLevel() => _numberLevel;

        /// <summary>
        /// Compares the list count with the current number. With 3 levels, the numbers 3 and above
        /// count as last.
        /// </summary>
        public bool IsLastLevel() => _staticDataService.GetLevelsConfig().Levels.Count <= _numberLevel;
    }
}
