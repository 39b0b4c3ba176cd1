/*
 * A serializable pairing of a level number with the dialog lines shown for that level.
 */
using System;
using System.Collections.Generic;

namespace Code.Gameplay.Dialog
{
    [Serializable]
    public class LevelDialogData
    {
        public int LevelNumber;
        public List<DialogLine> Lines;
    }
}
