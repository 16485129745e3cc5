/*
 * Shows the player's rank points and handles pausing during a game. It subscribes to
 * RankPointsChanged in Awake and unsubscribes in OnDestroy, and Start fills in the current value.
 * Both the pause button and the Escape key work only when the active scene is named "Game".
 */
using Controllers.Dialogs;
using Data;
using ExUnity;
using Managers;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Panels
{
    /// <summary>
    /// Класс для панели очков в игре
    /// </summary>
    public class PointsPanel : Panel
    {
        public Text PointsText;
        public Button PauseButton;

        private void Awake()
        {
            SingletonUnity<Player>.Instance.RankPointsChanged += UpdatePoints;
        }

        private void Start()
        {
            if (PauseButton != null)
            {
                var activeScene = SceneManager.GetActiveScene();
                // The same panel is used in several scenes, and the pause button is shown only in
                // the "Game" scene.
                PauseButton.gameObject.SetActive(activeScene.name == "Game");
            }

            UpdatePoints(SingletonUnity<Player>.Instance.RankPoints);
        }

        private void OnDestroy()
        {
            SingletonUnity<Player>.Instance.RankPointsChanged -= UpdatePoints;
        }

        private void Update()
        {
            // On Android, the back button arrives as Escape, so it opens the same pause dialog.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                var activeScene = SceneManager.GetActiveScene();
                if (activeScene.name == "Game")
                {
                    Pause();
                }
            }
        }

        /// <summary>
        /// Обновить очки
        /// </summary>
        /// <param name="points">Количество очков</param>
        private void UpdatePoints(int points)
        {
            PointsText.text = points.ToString();
        }

        /// <summary>
        /// Поставить на паузу
        /// </summary>
        public void Pause()
        {
            // This check stops a second pause dialog from stacking on top of one that is already
            // open.
            if (FindObjectOfType<GameMenuDialogController>()) return;
            // The timer is stopped only if a TimerBar exists in the scene. The null-conditional
            // operator skips the call otherwise.
            FindObjectOfType<TimerBar>()?.Stop();
            SingletonUnity<AudioManager>.Instance.PlayTap();
            Instantiate(Resources.Load("Prefabs/GameMenuDialog"));
        }
    }
}
