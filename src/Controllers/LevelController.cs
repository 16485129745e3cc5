using Controllers.Scenes;
using Data;
using ExUnity;
using Managers;
using Panels;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers
{
    /// <summary>
    /// The level grid of the current chapter: ten panels placed by their saved positions.
    /// </summary>
    public class LevelController : ContainerManager<LevelPanel>
    {
        private const float PositionWidth = 100f;
        private const float LevelHeight = 150f;

        /// <summary>
        /// Positions 2 to 5 lie left of the centre and 6 to 9 right of it; level 1 is at the bottom.
        /// </summary>
        public void Prepare()
        {
            Clear();

            var player = SingletonUnity<Player>.Instance;
            for (var levelId = 0; levelId < 10; ++levelId)
            {
                var levelPanel = CreateItem();
                var position = PrefsManager.GetLevelPosition(player.CurrentChapter, levelId);
                levelPanel.transform.localPosition = new Vector3((position - 5.5f) * PositionWidth, levelId * LevelHeight);
                levelPanel.UpdateData(levelId);

                var id = levelId;
                levelPanel.GetComponent<Button>().onClick.AddListener(() => StartLevel(id));
            }
        }

        public void CleanUp()
        {
            Clear();
        }

        private static void StartLevel(int levelId)
        {
            var player = SingletonUnity<Player>.Instance;
            if (!player.IsLevelUnlocked(levelId)) return;

            SingletonUnity<AudioManager>.Instance.PlayLevelTap();
            player.CurrentLevel = levelId;
            SceneSwitcher.GoToGame();
        }
    }
}
