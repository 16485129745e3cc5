/*
 * Level-complete pop-up. Create prepares the prefab with the chapter banner and a rank sprite
 * chosen from the timer's level state. Its buttons lead to the next scene, a replay, the ranking
 * or sharing. Continue also decides whether to show an interstitial ad, using a per-chapter table
 * of levels and a five-minute cooldown stored through PrefsManager.
 */
using System;
using System.Linq;
using Ads.Admob;
using Controllers.Scenes;
using Data;
using ExUnity;
using Managers;
using Others;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers.Dialogs
{
    public class LevelCompleteDialogController : DialogController
    {
        [SerializeField] private GameController _gameController;

        public Chapters Chapters;

        public Sprite RankIndicator0Sprite;

        public Sprite RankIndicator1Sprite;

        public Sprite RankIndicator2Sprite;

        public Sprite RankIndicator3Sprite;

        public Image BannerImage;

        public Image RankIndicatorImage;

        public static LevelCompleteDialogController Create(GameController gameController)
        {
            var prefab = ((GameObject) Resources.Load("Prefabs/LevelCompleteDialog"))
                .GetComponent<LevelCompleteDialogController>();
            prefab._gameController = gameController;
            // Prepare runs on the prefab asset, so the chosen sprites are carried into the
            // instance the caller creates.
            prefab.Prepare(gameController.TimerBar.GetLevelState());
            return prefab;
        }

        protected override void Start()
        {
            base.Start();
            SingletonUnity<AudioManager>.Instance.PlayLevelCompleted();
        }

        private void Prepare(LevelState levelState)
        {
            // CurrentChapter indexes Chapters.Data directly.
            BannerImage.sprite = Chapters.Data[SingletonUnity<Player>.Instance.CurrentChapter].BannerSprite;
            // Any other state leaves the rank image unchanged.
            switch (levelState)
            {
                case LevelState.ZeroRank:
                    RankIndicatorImage.sprite = RankIndicator0Sprite;
                    break;
                case LevelState.OneRank:
                    RankIndicatorImage.sprite = RankIndicator1Sprite;
                    break;
                case LevelState.TwoRank:
                    RankIndicatorImage.sprite = RankIndicator2Sprite;
                    break;
                case LevelState.ThreeRank:
                    RankIndicatorImage.sprite = RankIndicator3Sprite;
                    break;
            }
        }

        public void Continue()
        {
            Close();
            CheckForInterstitialAd();

            var player = SingletonUnity<Player>.Instance;
            // CurrentLevel 9 with a completed chapter leads to the chapter-complete scene; every
            // other case returns to level selection.
            if (player.CurrentLevel == 9 &&
                PrefsManager.IsChapterCompleted(player.CurrentChapter))
            {
                SceneSwitcher.GoToChapterComplete();
                return;
            }

            SceneSwitcher.GoToLevelSelection();
        }

        public void Replay()
        {
            Close();
            // Close runs first, then the level restarts on the stored game controller.
            _gameController.RestartLevel();
        }

        public void Ranking()
        {
            Close();
            SceneSwitcher.GoToRanking();
        }

        public void Share()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();
            StartCoroutine(Utils.ShareCoroutine());
        }

        private void CheckForInterstitialAd()
        {
            var availableTime = PrefsManager.GetInterstitialAdAvailableAt();
            var nowTime = DateTime.UtcNow.ToUnixTimestamp();
            // While the cooldown runs, no ad is shown.
            if (availableTime > nowTime)
            {
                return;
            }

            // There is one row per chapter, indexed by CurrentChapter, covering chapters 0 to 9.
            // Each entry is compared as showAtLevel - 1 against CurrentLevel.
            var showingLevels = new[]
            {
                new[] {1, 3, 7},
                new[] {1, 3, 4, 5, 7, 8},
                new[] {1, 3, 4, 5, 7, 8},
                new[] {1, 3, 4, 5, 7, 8},
                new[] {1, 3, 4, 5, 7, 8},
                new[] {1, 3, 4, 5, 7, 8},
                new[] {1, 3, 4, 5, 7, 8},
                new[] {1, 3, 4, 5, 7, 8},
                new[] {1, 3, 4, 5, 7, 8},
                new[] {1, 3, 4, 5, 7, 8},
            };

            var player = SingletonUnity<Player>.Instance;

            var showingLevelsInChapter = showingLevels[player.CurrentChapter];
            // Chapter 0 at CurrentLevel 2 matches entry 3 and shows an ad; at CurrentLevel 3 it
            // does not, since that row has no 4.
            var canShow = showingLevelsInChapter.Any(showAtLevel => showAtLevel - 1 == player.CurrentLevel);
            if (!canShow)
            {
                return;
            }

            SingletonUnity<AdmobController>.Instance.ShowInterstitial();
            // The next ad is allowed 300 s after this one.
            PrefsManager.SetInterstitialAdAvailableAt(nowTime + 300);
        }
    }
}
