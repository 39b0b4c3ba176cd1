/*
 * Checks SaveLoadService against its save file under the persistent data path. Saved loads a new
 * service instance each time, so an assert sees only what reached the file, never the writer's
 * memory. Each test saves before it reads, and Reset and DisplayUserData are checked through the
 * same file.
 */
using System.IO;
using Game.Infrastructure.Services;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>SaveLoadService's framed file, Reset, and DisplayUserData through its own service.</summary>
    public class SaveTests : GameTest
    {
        /// <summary>The settings as a new service loads them from the save file.</summary>
        internal static SettingGameData Saved()
        {
            // A new instance holds nothing from the writer, so only the file's contents reach the
            // returned settings.
            var saved = new SaveLoadService();
            saved.Load();
            return saved.UserData.SettingGameData;
        }

        [Fact]
        public void SavedDataIsFramedAndLoadedByANewService()
        {
            var service = new SaveLoadService();
            int completed = 0;
            // Counting SaveCompleted shows one Save raises the event exactly once.
            service.SaveCompleted += () => completed++;
            service.UserData.SettingGameData.CurrentLanguageIndex = 7;
            service.UserData.SettingGameData.IsActiveMusic = false;

            service.Save();

            byte[] file = File.ReadAllBytes(Application.persistentDataPath + "/userData.dat");
            // Checks three fixed bytes of the file, the first, the one at offset 17 and the last,
            // rather than its whole content.
            Assert.Equal((0, 6, 11), (file[0], file[17], file[^1]));
            Assert.Equal(1, completed);
            Assert.Equal((7, false), (Saved().CurrentLanguageIndex, Saved().IsActiveMusic));
        }

        [Fact]
        public void FirstLoadWritesDefaultsAndResetRestoresThem()
        {
            var service = new SaveLoadService();
            service.Load();
            Assert.True(File.Exists(Application.persistentDataPath + "/userData.dat"));
            service.UserData.SettingGameData.CurrentLanguageIndex = 3;
            service.Save();

            service.Reset();

            // -1 is the language index Reset restores, both in memory and in the file.
            Assert.Equal(-1, service.UserData.SettingGameData.CurrentLanguageIndex);
            Assert.Equal(-1, Saved().CurrentLanguageIndex);
        }

        [Fact]
        public void DisplayUserDataLoadsAndSavesThroughItsOwnService()
        {
            var service = new SaveLoadService();
            service.UserData.SettingGameData.CurrentLanguageIndex = 4;
            service.Save();
            var display = new GameObject("Display").AddComponent<DisplayUserData>();

            display.Load();
            Assert.Equal(4, display.UserData.SettingGameData.CurrentLanguageIndex);
            // A fresh UserData keeps the defaults apart from sfx, so reading back -1 proves the
            // display saved its current data instead of the 4 it loaded.
            display.UserData = new UserData { SettingGameData = { IsActiveSfx = false } };
            display.Save();

            Assert.Equal((-1, false), (Saved().CurrentLanguageIndex, Saved().IsActiveSfx));
        }
    }
}
