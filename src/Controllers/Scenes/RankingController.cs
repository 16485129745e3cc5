/*
 * Runs the ranking screen, which has a leaderboard tab and an achievements tab. Activation hides
 * the loading icon and starts it spinning, hides the player's own row and opens the achievements
 * tab. Switching tabs toggles which list is active and swaps the header text colours, and Back
 * chooses its destination from the previous scene.
 */
using Controllers.Cells;
using Data;
using DG.Tweening;
using ExUnity;
using Managers;
using UI.ScrollViews;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers.Scenes
{
    public class RankingController : BaseController
    {
        public LeaderboardController LeaderboardController;
        public LeaderboardCell LeaderboardPlayerCell;
        public AchievementsController AchievementsController;
        public Text LeaderboardText;
        public Text AchievementsText;
        public Image LoadingImage;

        public override void OnSceneActivate()
        {
            base.OnSceneActivate();

            LoadingImage.gameObject.SetActive(false);

            // Killing earlier tweens first keeps repeated activations from stacking spins; the new
            // tween turns -360 degrees every 0.85 seconds and loops forever.
            LoadingImage.transform.DOKill();

            LoadingImage.transform.DORotate(new Vector3(0f, 0f, -360f), 0.85f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).SetLoops(-1);

            LeaderboardPlayerCell.gameObject.SetActive(false);

            AchievementsController.OnSceneActivate();

            AchievementsTab();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape)) Back();
        }

        public void TabsValueChange(bool on)
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();

            // A toggle turned on selects the leaderboard; turned off, it selects the achievements.
            if (on)
                LeaderboardTab();
            else
                AchievementsTab();
        }

        private void LeaderboardTab()
        {
            LeaderboardController.gameObject.SetActive(true);

            LeaderboardText.color = Color.white;

            // The player's row appears only once the ranking service has a profile.
            LeaderboardPlayerCell.gameObject.SetActive(
                SingletonUnity<Services.RankingService>.Instance.Profile != null);

            AchievementsController.gameObject.SetActive(false);

            AchievementsText.color = Color.black;
        }

        private void AchievementsTab()
        {
            LeaderboardController.gameObject.SetActive(false);

            LeaderboardText.color = Color.black;

            LeaderboardPlayerCell.gameObject.SetActive(false);

            AchievementsController.gameObject.SetActive(true);

            AchievementsController.AchievementsScrollRect.RefreshCells();

            AchievementsText.color = Color.white;
        }

        public void Back()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();

            // Coming from the game returns to level selection; coming from anywhere else returns
            // to home.
            if (SceneSwitcher.LastActiveScene.name.Equals("Game"))
                SceneSwitcher.GoToLevelSelection();
            else
                SceneSwitcher.GoToHome();
        }

        public void UpdatePlayerCell(RankingProfile profile)
        {
            // The data is always updated, but the row is only revealed while the leaderboard is
            // showing.
            if (LeaderboardController.gameObject.activeInHierarchy)
                LeaderboardPlayerCell.gameObject.SetActive(true);

            LeaderboardPlayerCell.UpdateData(profile);
        }
    }
}
