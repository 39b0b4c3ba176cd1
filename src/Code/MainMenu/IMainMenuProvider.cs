/*
 * Stores and exposes the main menu play button.
 */
using UnityEngine.UI;

namespace Code.MainMenu
{
    public interface IMainMenuProvider
    {
        void SetPlayButton(Button playButton);
        Button PlayButton { get; }
    }
}
