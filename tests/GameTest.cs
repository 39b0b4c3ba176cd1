using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Code.Gameplay;
using Example;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Boots the program the way the host does, from a clean slate: every object of the last test is
    /// destroyed and the save goes to a fresh temp folder.
    /// </summary>
    public abstract class GameTest
    {
        protected readonly GameHost Host = new GameHost();

        protected GameTest()
        {
            foreach (GameObject root in SceneRegistry.AllObjects().Where(g => g.transform.parent == null).ToList())
                Object.DestroyImmediate(root);
            Input.SetMouseButton(false);
            Input.mousePosition = Vector3.zero;
            Host.Frame();
            string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, save);
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        }

        /// <summary>Main menu up.</summary>
        protected void Boot() => Host.Start();

        /// <summary>Play, the level 0 dialog read through, the hand dealt.</summary>
        protected void BootToDealtHand()
        {
            Boot();
            Host.Click("Play");
            Host.Wait(1f);
            while (Find("DialogWindow") != null)
                Host.Click("Next");
            Host.Wait(2.5f);
        }

        protected static T Resolve<T>() => Zenject.ProjectContext.Instance.Container.Resolve<T>();

        protected static IGameplayProvider Provider => Resolve<IGameplayProvider>();

        /// <summary>The active object of that name, or null.</summary>
        protected static GameObject Find(string name) =>
            SceneRegistry.AllObjects().LastOrDefault(g => g.name == name && g.activeInHierarchy);

        protected static string Text(string name) => Find(name)?.GetComponent<TextMeshProUGUI>().text;
    }
}
