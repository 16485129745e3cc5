/*
 * Loads six scenes additively at startup and keeps each scene's root objects inactive as it
 * arrives. It then makes the scene at build index 1 active and hands over to OnSceneChange. From
 * then on, OnSceneChange activates the new scene's roots and calls their BaseController hooks
 * while deactivating the old scene's roots. The Loading scene unloads itself when done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Controllers.Scenes
{
    public class LoadingController : MonoBehaviour
    {
        private const int Operations = 6;
        private readonly AsyncOperation[] _loadOperations = new AsyncOperation[Operations];
        private readonly string[] _scenesToLoad =
        {
            "Home",
            "Ranking",
            "ChapterSelection",
            "LevelSelection",
            "Game",
            "ChapterComplete"
        };

        private void Start()
        {
            StartCoroutine(ProcessLoading());
        }

        private IEnumerator ProcessLoading()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;

            // The first scene is loaded alone and awaited before the other five start.
            _loadOperations[0] = SceneManager.LoadSceneAsync(_scenesToLoad[0], LoadSceneMode.Additive);
            while (!_loadOperations[0].isDone)
            {
                yield return null;
            }

            // Each remaining scene starts in its own coroutine, which assigns its operation only
            // after the end of the frame.
            for (var i = 1; i < _loadOperations.Length; ++i)
            {
                StartCoroutine(Load(i));
            }

            // The array slot stays null until that coroutine runs, so this loop waits for it to be
            // assigned before polling isDone; only the last scene's operation is watched.
            while (_loadOperations[_loadOperations.Length - 1] == null)
            {
                yield return null;
            }

            while (!_loadOperations[_loadOperations.Length - 1].isDone)
            {
                yield return null;
            }

            var homeScene = SceneManager.GetSceneByBuildIndex(1);
            SceneManager.SetActiveScene(homeScene);

            SceneManager.activeSceneChanged += OnSceneChange;

            // Unsubscribed here so that later loads keep their objects active.
            SceneManager.sceneLoaded -= OnSceneLoaded;

            // Called directly because the active scene was set before the handler was subscribed.
            OnSceneChange(SceneManager.GetSceneByBuildIndex(0), homeScene);

            SceneManager.UnloadSceneAsync("Loading");
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            foreach (var rootGameObject in scene.GetRootGameObjects())
            {
                rootGameObject.SetActive(false);
            }
        }

        private IEnumerator Load(int i)
        {
            yield return new WaitForEndOfFrame();

            _loadOperations[i] = SceneManager.LoadSceneAsync(_scenesToLoad[i], LoadSceneMode.Additive);
            while (!_loadOperations[i].isDone)
            {
                yield return null;
            }
        }

        private void OnSceneChange(Scene oldScene, Scene newScene)
        {
            if (oldScene.isLoaded)
            {
                foreach (var rootGameObject in oldScene.GetRootGameObjects())
                {
                    // Roots of the build index 0 scene are never deactivated and never get a
                    // deactivate call.
                    if (oldScene.buildIndex == 0) break;

                    rootGameObject.SetActive(false);

                    var sceneController = rootGameObject.GetComponent<BaseController>();

                    if (!sceneController) continue;

                    sceneController.OnSceneDeactivate();
                }
            }

            foreach (var rootGameObject in newScene.GetRootGameObjects())
            {
                rootGameObject.SetActive(true);

                var sceneController = rootGameObject.GetComponent<BaseController>();

                // Unity's bool conversion on the component skips roots that have no
                // BaseController.
                if (!sceneController) continue;

                sceneController.OnSceneActivate();
            }
        }
    }
}
