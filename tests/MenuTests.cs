/*
 * The tests drive the menus with Host clicks and waits and then check the active scene, the music
 * and the windows the IWindowService tracks. LoadingTask is tested on its own by draining its
 * enumerator, with no host frames at all. Text and Find pick the last active object with a given
 * name, so the newest window is the one that gets read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Code.Audio;
using Code.Gameplay.StaticData;
using Code.Gameplay.Windows;
using Game.GameState.Loading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>Welcome, loading and home; the window service and its windows.</summary>
    public class MenuTests : GameTest
    {
        [Fact]
        public void WelcomeContinueLoadsAndComesBackHomeWithMusic()
        {
            Boot();
            AudioSource music = AudioTests.Holder().MusicSource;

            // The two waits below catch the music off in the middle of loading and back on once
            // home is reached.
            Host.Click("Welcome");
            Host.Frame();
            Assert.Equal("Welcome", Text("WelcomeText"));
            Host.Click("ContinueButton");
            // Continue closes the welcome window at once, before any wait.
            Assert.Null(Find("WelcomeWindow(Clone)"));
            Host.Wait(1.5f);
            Assert.False(music.isPlaying);
            Host.Wait(1.5f);

            Assert.True(music.isPlaying);
            Assert.Same(Resolve<IStaticDataService>().GetMusicConfig(MusicTypeId.HomeScreen).AudioClip, music.clip);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Host.Click("Play");
            Host.Wait(1f);
            Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(false, "Неизвестная ошибка при выполнении Configs")]
        [InlineData(true, "no configs")]
        public void LoadingTaskTurnsAStepExceptionIntoAFailure(bool loadingException, string message)
        {
            var progress = new List<float>();
            // The step delegate reports progress through the callback the task passes to it.
            var task = new LoadingTask("Configs", report => FailingSteps(report, loadingException));

            IEnumerator run = task.Execute(progress.Add);
            // Draining with MoveNext runs the whole task synchronously; the exception thrown by
            // the step must not get out of it.
            while (run.MoveNext()) { }

            Assert.False(task.IsSuccessful);
            Assert.Equal(message, task.ErrorMessage);
            // Only the 0.5 reported before the failure reaches the callback.
            Assert.Equal(new[] { 0.5f }, progress);
        }

        private static IEnumerator FailingSteps(Action<float> report, bool loadingException)
        {
            report(0.5f);
            yield return null;
            // Thrown after the yield, so it comes on the second MoveNext, once the progress has
            // been reported; a LoadingTaskException keeps its own message, while any other
            // exception gets the task's generic message.
            throw loadingException ? new LoadingTaskException("no configs", true) : new InvalidOperationException("x");
        }

        [Fact]
        public void OpenTracksAWindowAndCloseDestroysItAfterItsDelay()
        {
            Boot();
            var windows = Resolve<IWindowService>();

            windows.Open(WindowId.Message);
            BaseWindow window = windows.Get(WindowId.Message);
            Assert.IsType<MessageWindow>(window);
            Assert.Same(Find("UIRoot").transform, window.transform.parent);
            // The delay is set before Close, so destruction waits 0.5 s while the service stops
            // tracking the window at once.
            window.DelayClose = 0.5f;
            windows.Close(WindowId.Message);

            Assert.Null(windows.Get(WindowId.Message));
            Host.Wait(0.3f);
            // Unity's null check: the window still exists at 0.3 s and is destroyed by 0.6 s.
            Assert.True(window != null);
            Host.Wait(0.3f);
            Assert.True(window == null);
        }

        [Fact]
        public void ClearDestroysTrackedWindowsOnly()
        {
            Boot();
            var windows = Resolve<IWindowService>();

            windows.OpenWithoutSave(WindowId.Welcome);
            windows.Open(WindowId.Message);
            // A window opened without save is not tracked, so Get returns null.
            Assert.Null(windows.Get(WindowId.Welcome));
            windows.Clear();
            // Gives the destruction queued by Clear a frame to take effect.
            Host.Frame();

            Assert.Null(windows.Get(WindowId.Message));
            Assert.Null(Find("MessageWindow(Clone)"));
            Assert.NotNull(Find("WelcomeWindow(Clone)"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WindowButtonOpensItsWindowTrackedUnlessQuiet(bool quiet)
        {
            Boot();
            // Set before the click, since the button reads it when it opens the window.
            Find("Welcome").GetComponent<ButtonOpenWindow>().IsQuietOpen = quiet;

            Host.Click("Welcome");

            Assert.NotNull(Find("WelcomeWindow(Clone)"));
            Assert.Equal(!quiet, Resolve<IWindowService>().Get(WindowId.Welcome) != null);
        }

        [Fact]
        public void BasicWindowTakesItsIdOnEnable()
        {
            var go = new GameObject("Settings");
            // Inactive, so OnEnable runs only after WindowId is set and can take the id from it.
            go.SetActive(false);
            var window = go.AddComponent<BasicWindow>();
            window.WindowId = WindowId.Settings;

            go.SetActive(true);

            Assert.Equal(WindowId.Settings, window.Id);
        }

        [Fact]
        public void EachMessageWindowShowsItsTextAndTheFrontOneClosesFirst()
        {
            Boot();
            var windows = Resolve<IWindowService>();

            windows.ShowMessageWindow("Not enough coins");
            // The second window opens in front, and Text reads the last one found, so its text
            // shows first.
            windows.ShowMessageWindow("Not all passengers");
            Host.Frame();
            Assert.Equal("Not all passengers", Text("MessageText"));
            Host.Click("CloseButton");
            Assert.Equal("Not enough coins", Text("MessageText"));
            Host.Click("CloseButton");

            Assert.Null(Find("MessageWindow(Clone)"));
            Assert.Null(windows.Get(WindowId.Message));
        }
    }
}
