using System.Collections.Generic;
using UnityEngine;

namespace Code.Gameplay.Dialog
{
    [CreateAssetMenu(fileName = "DialogsConfig", menuName = "Configs/DialogsConfig")]
    public class DialogsConfig : ScriptableObject
    {
        [Header("Диалоги перед уровнями")]
        public List<LevelDialogData> LevelDialogs;
        
        [Header("Финальный диалог после победы")]
        public List<DialogLine> FinalDialog;

        /// <summary>
        /// Получить диалог для уровня по номеру
        /// </summary>
        public LevelDialogData GetDialogForLevel(int levelNumber)
        {
            // Returns null when no entry matches; with duplicate level numbers the first entry
            // wins.
            return LevelDialogs.Find(d => d.LevelNumber == levelNumber);
        }

        /// <summary>
        /// Проверить, есть ли диалог для уровня
        /// </summary>
        public bool HasDialogForLevel(int levelNumber)
        {
            // Throws if LevelDialogs is null, unlike HasFinalDialog, which checks for null.
            return LevelDialogs.Exists(d => d.LevelNumber == levelNumber);
        }

        /// <summary>
        /// Проверить, есть ли финальный диалог
        /// </summary>
        public bool HasFinalDialog()
        {
            return FinalDialog != null && FinalDialog.Count > 0;
        }
    }
}
