using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Code.Infrastructure.Loading
{
    public class SceneLoader : ISceneLoader
    {
        private readonly ICoroutineRunner _coroutineRunner;

        public SceneLoader(ICoroutineRunner coroutineRunner)
        {
            _coroutineRunner = coroutineRunner;
        }

        /// <summary>
        /// When the scene is already active it is not reloaded; only onLoaded runs.
        /// </summary>
        public void LoadScene(string name, Action onLoaded = null)
        {
            if (SceneManager.GetActiveScene().name == name)
            {
                onLoaded?.Invoke();
                return;
            }

            _coroutineRunner.StartCoroutine(Load(name, onLoaded));
        }

        public void HardLoadScene(string name, Action onLoaded = null) =>
            _coroutineRunner.StartCoroutine(Load(name, onLoaded));

        private IEnumerator Load(string name, Action onLoaded)
        {
            AsyncOperation op = SceneManager.LoadSceneAsync(name);

            while (!op.isDone)
                yield return null;

            onLoaded?.Invoke();
        }
    }
}
