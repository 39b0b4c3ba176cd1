/*
 * Asset that lists the levels. LevelsService looks levels up here by number and uses the list
 * count to detect the last level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Code.Gameplay.Levels.Config
{
    [CreateAssetMenu(fileName = "LevelsConfig", menuName = "Configs/LevelsConfig")]
    public class LevelsConfig : ScriptableObject
    {
        [SerializeField]
        public List<LevelData> Levels;
    }
}
