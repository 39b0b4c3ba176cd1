/*
 * The tests boot the host and read the Title text, or build a TranslateService from an inline
 * table whose columns are id, Russian and English. The saved language index is read back through
 * SaveTests.Saved.
 */
using System.Globalization;
using Game.Infrastructure.Services;
using Game.Infrastructure.Services.Translate;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>TranslateService and TranslateComponent: the current language, its changes, values in place of '*'.</summary>
    public class LanguageTests : GameTest
    {
        [Fact]
        public void TranslatedTextFollowsALanguageChange()
        {
            Boot();
            Assert.Equal("Bus", Text("Title"));

            // Index 0 is the Russian column; the title changes without a reboot, and the choice is
            // saved.
            Resolve<TranslateService>().SetCurrentLanguage(0);

            Assert.Equal("Автобус", Text("Title"));
            Assert.Equal(0, SaveTests.Saved().CurrentLanguageIndex);
        }

        [Fact]
        public void ValuesTakeThePlacesOfStarsInOrder()
        {
            // One row whose text holds two '*' marks for the values.
            var translate = new TranslateService(new TextAsset("id,Russian,English\nscore,Очки * из *,Score * of *\n"), new SaveLoadService());
            translate.Init();

            Assert.Equal("Score 3 of 5", translate.GetTranslate("score", "3", "5"));
            // With only one value given, the second '*' stays as it is.
            Assert.Equal("Score 3 of *", translate.GetTranslate("score", "3"));
        }

        [Theory]
        [InlineData(-1, 0, "Автобус")]
        [InlineData(1, 1, "Bus")]
        public void FirstStartTakesTheSystemLanguageButASavedOneWins(int savedIndex, int index, string title)
        {
            // Written before Boot so that startup reads it; -1 stands for no saved choice, as the
            // first InlineData case shows.
            var save = new SaveLoadService();
            save.UserData.SettingGameData.CurrentLanguageIndex = savedIndex;
            save.Save();
            // Replaces the en-US culture that GameTest sets, so that a first start picks Russian
            // (index 0).
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");

            Boot();

            Assert.Equal(index, Resolve<TranslateService>().GetCurrentLanguageIndex());
            Assert.Equal(index, SaveTests.Saved().CurrentLanguageIndex);
            Assert.Equal(title, Text("Title"));
        }
    }
}
