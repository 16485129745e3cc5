/*
 * Shows the badge and localized message for a newly earned achievement, and opens the
 * level-complete dialog when dismissed. Create sets the game controller on the loaded prefab, the
 * caller instantiates it, and Prepare fills the visuals from the ranking service's achievement
 * list.
 */
using System;
using System.IO;
using Controllers.Scenes;
using Data;
using ExUnity;
using Managers;
using Others;
using Services;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers.Dialogs
{
    public class AchievementUnlockedDialogController : DialogController
    {
        public Image BadgeImage;

        public Text EarnedBadgeText;

        [SerializeField] private GameController _gameController;

        public static AchievementUnlockedDialogController Create(GameController gameController)
        {
            var prefab = ((GameObject) Resources.Load("Prefabs/AchievementUnlockedDialog"))
                .GetComponent<AchievementUnlockedDialogController>();
            // The serialized field is set on the prefab asset and copied by Instantiate into the
            // new dialog.
            prefab._gameController = gameController;
            return prefab;
        }

        public void Prepare(int achievementId)
        {
            var achievements = SingletonUnity<RankingService>.Instance.Achievements;
            // achievementId indexes the Achievements collection directly.
            var achievement = achievements[achievementId];

            BadgeImage.sprite = achievement.BadgeSprite;

            EarnedBadgeText.text =
                string.Format(Singleton<LanguageManager>.Instance.GetLocalizedValue("You earned the {0} Badge"),
                    achievement.Name);
        }

        public override void Close()
        {
            // The level-complete dialog is created before base.Close starts the closing tween, so
            // it takes this dialog's place.
            var prefab = LevelCompleteDialogController.Create(_gameController);
            Instantiate(prefab);

            base.Close();
        }

        public void ShareAndContinue()
        {
            Share(Continue);
        }

        private void Share(Action completionAction)
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();
            // Continue, and with it Close, runs only when the share coroutine calls back.
            StartCoroutine(Utils.ShareCoroutine(() => { completionAction?.Invoke(); }));
        }

        public void Continue()
        {
            Close();
        }
    }
}
