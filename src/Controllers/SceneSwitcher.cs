using Data;
using ExUnity;
using UnityEngine.SceneManagement;

namespace Controllers
{
    /// <summary>
    /// Switches between the loaded scenes by making one active; LoadingController turns that into the scenes'
    /// activation.
    /// </summary>
    public static class SceneSwitcher
    {
        /// <summary>
        /// The scene that was active before the last switch.
        /// </summary>
        public static Scene LastActiveScene { get; private set; }

        public static void GoToHome()
        {
            SwitchTo("Home");
        }

        public static void GoToRanking()
        {
            SwitchTo("Ranking");
        }

        /// <summary>
        /// From Home the current chapter becomes the last unlocked one; otherwise it stays.
        /// </summary>
        public static void GoToChapterSelection(bool fromHome)
        {
            if (fromHome)
            {
                var player = SingletonUnity<Player>.Instance;
                player.CurrentChapter = player.LastUnlockedChapter;
            }

            SwitchTo("ChapterSelection");
        }

        public static void GoToLevelSelection()
        {
            SwitchTo("LevelSelection");
        }

        public static void GoToGame()
        {
            SwitchTo("Game");
        }

        public static void GoToChapterComplete()
        {
            SwitchTo("ChapterComplete");
        }

        private static void SwitchTo(string sceneName)
        {
            LastActiveScene = SceneManager.GetActiveScene();
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
        }
    }
}
