/*
 * Stores the main-menu play button; PlayButton stays null until SetPlayButton runs.
 */
using UnityEngine.UI;

namespace Code.MainMenu
{
    public class MainMenuProvider : IMainMenuProvider
    {
        private Button _playButton;

        public Button PlayButton => _playButton;

        public void SetPlayButton(Button playButton)
        {
            _playButton = playButton;
        }
    }
}
