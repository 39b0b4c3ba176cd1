/*
 * A single serializable dialog entry that pairs a speaker's name with the text shown for it.
 */
using System;

namespace Code.Gameplay.Dialog
{
    [Serializable]
    public class DialogLine
    {
        public string CharacterName;
        public string Text;
    }
}
