/*
 * Checks startup: Boot lands on the main menu with its title, and BootToDealtHand deals the first
 * station's 5 passengers and 4 jokers with a target of 40.
 */
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartShowsTheTranslatedMainMenu()
        {
            Boot();

            Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal("Bus", Text("Title"));
        }

        [Fact]
        public void PlayDealsTheFirstStationsHand()
        {
            BootToDealtHand();

            Assert.Equal(5, Provider.GetPlayingCardHolder().GetCountCards());
            Assert.Equal(4, Provider.GetJokerCardHolder().GetCountCards());
            Assert.Equal("Нужно очков: 40", Text("TargetScore"));
        }
    }
}
