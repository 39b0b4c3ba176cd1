/*
 * Contract for the current level number, with a change event, increment, target score, level data
 * and last-level check.
 */
using System;
using Code.Gameplay.Levels.Config;

namespace Code.Gameplay.Levels
{
    public interface ILevelService
    {
        int GetTargetScore();
        event Action<int> NumberLevelChanged;
        void SetNumberLevel(int numberLevel);
        void IncNumberLevel();
        int GetNumberLevel();
        LevelData GetCurrentLevelData();
        bool IsLastLevel();
    }
}
