// Stand-in for UnityEngine.SceneManagement: the build list, additive loading on a later frame, the active
// scene and the DontDestroyOnLoad scene. Scenes are made by stubs/Scenes/SceneBuilder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unlike Unity, which finishes this load on the next frame, this stub builds the scene before
    /// the call returns.
    /// </summary>
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {
        public string Name;
        public int BuildIndex;
        public bool Loaded = true;
        public readonly List<GameObject> Roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal readonly SceneData Data;

        internal Scene(SceneData data)
        {
            Data = data;
        }

        public string name => Data?.Name;

        public int buildIndex => Data?.BuildIndex ?? -1;

        public bool isLoaded => Data != null && Data.Loaded;

        public GameObject[] GetRootGameObjects() => Data?.Roots.ToArray() ?? new GameObject[0];

        public static bool operator ==(Scene a, Scene b) => a.Data == b.Data;

        public static bool operator !=(Scene a, Scene b) => a.Data != b.Data;

        public override bool Equals(object obj) => obj is Scene other && other.Data == Data;

        public override int GetHashCode() => Data?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        public static readonly string[] BuildList =
            {"Loading", "Home", "Ranking", "ChapterSelection", "LevelSelection", "Game", "ChapterComplete"};

        private static readonly List<SceneData> Loaded = new List<SceneData>();
        private static readonly List<(int Frame, string Name, LoadSceneMode Mode, AsyncOperation Operation)> Pending =
            new List<(int, string, LoadSceneMode, AsyncOperation)>();
        private static SceneData _active;
        private static SceneData _dontDestroyOnLoad = new SceneData {Name = "DontDestroyOnLoad", BuildIndex = -1};

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static event Action<Scene, Scene> activeSceneChanged;

        internal static IEnumerable<SceneData> All => Loaded.Concat(new[] {_dontDestroyOnLoad});

        internal static void Reset()
        {
            Loaded.Clear();
            Pending.Clear();
            _active = null;
            _dontDestroyOnLoad = new SceneData {Name = "DontDestroyOnLoad", BuildIndex = -1};
            sceneLoaded = null;
            activeSceneChanged = null;
        }

        public static void LoadScene(int buildIndex) => Build(BuildList[buildIndex], LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            Pending.Add((Time.frameCount, sceneName, mode, operation));
            return operation;
        }

        /// <summary>Builds the scenes asked for on an earlier frame.</summary>
        internal static void Update()
        {
            foreach (var load in Pending.Where(p => p.Frame < Time.frameCount).ToList())
            {
                Pending.Remove(load);
                Build(load.Name, load.Mode);
                load.Operation.isDone = true;
            }
        }

        /// <summary>
        /// The mode only reaches the sceneLoaded event here. In Unity a Single load closes the
        /// scenes already open, and the new scene becomes the active one. This stub keeps the other
        /// scenes loaded and makes the new scene active only when no scene is active yet.
        /// </summary>
        private static void Build(string sceneName, LoadSceneMode mode)
        {
            var data = new SceneData {Name = sceneName, BuildIndex = Array.IndexOf(BuildList, sceneName)};
            List<GameObject> roots;
            Engine.Building = true;
            try
            {
                roots = Scenes.SceneBuilder.Build(sceneName);
            }
            finally
            {
                Engine.Building = false;
            }

            foreach (var root in roots)
            {
                root.Scene = data;
                data.Roots.Add(root);
            }

            Loaded.Add(data);
            if (_active == null) _active = data;
            foreach (var root in roots.Where(r => r.activeSelf)) Engine.Activate(root);
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = _active;
            _active = scene.Data;
            activeSceneChanged?.Invoke(new Scene(old), scene);
            return true;
        }

        public static Scene GetActiveScene() => new Scene(_active);

        public static Scene GetSceneByBuildIndex(int buildIndex) =>
            new Scene(Loaded.FirstOrDefault(s => s.BuildIndex == buildIndex));

        public static Scene GetSceneByName(string name) => new Scene(Loaded.FirstOrDefault(s => s.Name == name));

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var data = Loaded.FirstOrDefault(s => s.Name == sceneName);
            if (data != null)
            {
                foreach (var root in data.Roots.ToList()) Engine.DestroyNow(root);
                data.Loaded = false;
                Loaded.Remove(data);
                if (_active == data) _active = Loaded.FirstOrDefault();
            }

            // The roots are destroyed and the returned operation is done before the call returns,
            // whereas in Unity the unload runs over later frames.
            return new AsyncOperation {isDone = true};
        }

        internal static void AddRoot(GameObject go)
        {
            go.Scene = _active ?? _dontDestroyOnLoad;
            go.Scene.Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            go.Scene?.Roots.Remove(go);
            go.Scene = null;
        }

        internal static void MoveToDontDestroyOnLoad(Object target)
        {
            var root = (target is Component component ? component.gameObject : (GameObject) target).transform.root
                .gameObject;
            RemoveRoot(root);
            root.Scene = _dontDestroyOnLoad;
            _dontDestroyOnLoad.Roots.Add(root);
        }
    }
}
