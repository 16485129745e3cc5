/*
 * Dialog for creating a ranking profile. The player picks an avatar from a two-stop horizontal
 * carousel and types a nickname, which is checked locally and then against the ranking service
 * before the profile is added. Create passes in the LeaderboardController, whose avatar sprites
 * turn the chosen sprite into an id. A successful creation stores the profile, refreshes the
 * leaderboard and player cell, and closes through the base Close. The overridden Close, used on
 * dismissal, goes back to Home.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Controllers.Scenes;
using Data;
using ExUnity;
using Services;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers.Dialogs
{
    public class RankingProfileCreationDialogController : DialogController
    {
        [SerializeField] public LeaderboardController LeaderboardController;

        public Sprite LeftArrowSprite;

        public Sprite LeftNullArrowSprite;

        public Sprite RightArrowSprite;

        public Sprite RightNullArrowSprite;

        public Image SelectedAvatarImage;

        public Image LeftArrowImage;

        public Image RightArrowImage;

        public LoopHorizontalScrollRect AvatarScrollRect;

        public InputField NicknameInputField;

        public Text ErrorText;

        public Button CreateProfileButton;

        public static RankingProfileCreationDialogController Create(LeaderboardController leaderboardController)
        {
            var prefab =
                ((GameObject) Resources.Load("Prefabs/RankingProfileCreationDialog"))
                .GetComponent<RankingProfileCreationDialogController>();
            prefab.LeaderboardController = leaderboardController;
            return prefab;
        }

        protected override void Awake()
        {
            base.Awake();

            ErrorText.gameObject.SetActive(false);

            LeftArrowImage.sprite = LeftNullArrowSprite;
            RightArrowImage.sprite = RightArrowSprite;
            // The carousel starts at the first stop, so only the right arrow works.
            LeftArrowImage.GetComponentInParent<Button>().enabled = false;

            // Fills the carousel starting from cell 0.
            AvatarScrollRect.RefillCells(0);
        }

        public override void Close()
        {
            SceneSwitcher.GoToHome();
            base.Close();
        }

        public void LeftArrow()
        {
            LeftArrowImage.sprite = LeftNullArrowSprite;
            RightArrowImage.sprite = RightArrowSprite;
            LeftArrowImage.GetComponentInParent<Button>().enabled = false;
            RightArrowImage.GetComponentInParent<Button>().enabled = true;

            // The carousel has two stops, cell 0 and cell 4. Each arrow scrolls to its stop at
            // speed 1100 and then disables itself.
            AvatarScrollRect.SrollToCell(0, 1100);
        }

        public void RightArrow()
        {
            LeftArrowImage.sprite = LeftArrowSprite;
            RightArrowImage.sprite = RightNullArrowSprite;
            LeftArrowImage.GetComponentInParent<Button>().enabled = true;
            RightArrowImage.GetComponentInParent<Button>().enabled = false;

            AvatarScrollRect.SrollToCell(4, 1100);
        }

        public void OnValueChanged(Vector2 vector)
        {
            // Dragging is off when the normalized x is within 0.05 of 0 or 1: at 0.03 or 0.97 it
            // is off, at 0.5 it is on.
            if (Math.Abs(vector.x) < 0.05f || Math.Abs(vector.x - 1f) < 0.05f)
            {
                AvatarScrollRect.horizontal = false;
            }
            else
            {
                AvatarScrollRect.horizontal = true;
            }
        }

        public void CreateProfile()
        {
            // Disabled for the whole check; ShowError re-enables it on every failure path.
            CreateProfileButton.interactable = false;
            ErrorText.gameObject.SetActive(false);

            var nickname = NicknameInputField.text;
            // Allows only ASCII letters and digits. An empty name is caught by the null-or-empty
            // test, because this pattern also matches "".
            var nicknameRegex = new Regex("^[a-zA-Z0-9]*$");
            if (string.IsNullOrEmpty(nickname) || !nicknameRegex.IsMatch(nickname))
            {
                ShowError("NicknameChars");
                return;
            }

            // Together with the next test, the length must be 3 to 15 characters.
            if (nickname.Length < 3)
            {
                ShowError("NicknameTooShort");
                return;
            }

            if (nickname.Length > 15)
            {
                ShowError("NicknameTooLong");
                return;
            }

            var lowerNickname = nickname.ToLowerInvariant();

            // Matches substrings both ways and ignores case. "bob12" is rejected if a banned value
            // contains it, or if it contains a banned value such as "bob".
            if (BannedNames.Values.Any(x =>
                x.ToLowerInvariant().Contains(lowerNickname) || lowerNickname.Contains(x.ToLowerInvariant())))
            {
                ShowError("NicknameBanned");
                return;
            }

            var rankingService = SingletonUnity<RankingService>.Instance;
            rankingService.IsNicknameTaken(nickname, checkResult =>
            {
                if (checkResult)
                {
                    ShowError("NicknameTaken");
                    return;
                }

                // Array.IndexOf gives -1 when the sprite is not in the list.
                var avatarId = Array.IndexOf(LeaderboardController.Assets.AvatarSprites, SelectedAvatarImage.sprite);
                rankingService.AddProfile(nickname, avatarId, profile =>
                {
                    if (profile == null)
                    {
                        ShowError("CreateProfileFailed");
                        return;
                    }

                    rankingService.Profile = profile;
                    LeaderboardController.RefreshScores();
                    FindObjectOfType<RankingController>().UpdatePlayerCell(profile);
                    // base.Close skips this class's override, so a created profile does not send
                    // the player Home.
                    base.Close();
                });
            });
        }

        private void ShowError(string errorLocalizedValue)
        {
            ErrorText.gameObject.SetActive(true);
            ErrorText.text = Singleton<LanguageManager>.Instance.GetLocalizedValue(errorLocalizedValue);
            CreateProfileButton.interactable = true;
        }
    }
}
