// Stand-in for the game's Unity scenes, prefabs and assets, which are engine files and are not written: it
// builds by name each scene of the build list and each prefab the scripts load, with just the objects and
// components the scripts look up or bind, wired as the scenes wire them. Art is blank: named sprites and
// clips with no content. Shared assets (Words, Chapters, RankIcons, avatars) are made once per engine start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ads.Admob;
using Controllers;
using Controllers.Cells;
using Controllers.Dialogs;
using Controllers.Scenes;
using Data;
using ExUnity;
using Managers;
using Panels;
using PrefabsItems;
using Services;
using UI;
using UI.ScrollViews;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Scenes
{
    /// <summary>
    /// Build returns a scene's root objects by scene name, and Prefab returns one prefab root by
    /// resource path. Both assemble them from small helpers that create a named child, add
    /// components, set a tag and wire button and toggle events to controller methods by method
    /// name. Scene roots and prefab roots start with no parent. The shared assets come from one
    /// Shared instance, made on first use and dropped when the engine resets, so the next start
    /// reads the word files again from the Data folder beside the program. An unknown scene name
    /// throws, while an unknown prefab path gives null.
    /// </summary>
    internal static class SceneBuilder
    {
        private static Shared _shared;

        static SceneBuilder()
        {
            Engine.Resetting += () => _shared = null;
        }

        private static Shared Assets => _shared ?? (_shared = new Shared());

        /// <summary>The assets that several scenes and prefabs point to.</summary>
        private sealed class Shared
        {
            public readonly Words Words = ScriptableObject.CreateInstance<Words>();
            public readonly Chapters Chapters = ScriptableObject.CreateInstance<Chapters>();
            public readonly RankIcons RankIcons = ScriptableObject.CreateInstance<RankIcons>();
            public readonly LeaderboardAssets Leaderboard = ScriptableObject.CreateInstance<LeaderboardAssets>();

            public Shared()
            {
                var folder = Path.Combine(AppContext.BaseDirectory, "Data");
                Words.EnglishWords = new TextAsset(File.ReadAllText(Path.Combine(folder, "EnglishWords.txt")));
                Words.PolishWords = new TextAsset(File.ReadAllText(Path.Combine(folder, "PolishWords.txt")));

                // Ten chapters, each unlocked by fewer points than the chapters before it can give (30 each),
                // then the coming-soon page, which has no art.
                Chapters.Data = Enumerable.Range(0, 10).Select(i => new Chapter
                {
                    BackgroundSprite = Blank<Sprite>($"Chapter{i}Background"),
                    GroundSprite = Blank<Sprite>($"Chapter{i}Ground"),
                    BannerSprite = Blank<Sprite>($"Chapter{i}Banner"),
                    MusicClip = Blank<AudioClip>($"Chapter{i}Music"),
                    RankPointsToUnlock = i * 15
                }).ToList();
                Chapters.Data.Add(new Chapter());

                RankIcons.Sprites = Enumerable.Range(0, 4).Select(i => Blank<Sprite>($"Rank{i}Stars")).ToArray();
                Leaderboard.AvatarSprites = Enumerable.Range(0, 8).Select(i => Blank<Sprite>($"Avatar{i}")).ToArray();
            }
        }

        public static List<GameObject> Build(string sceneName)
        {
            switch (sceneName)
            {
                case "Loading": return Loading();
                case "Home": return new List<GameObject> {Home()};
                case "Ranking": return new List<GameObject> {Ranking()};
                case "ChapterSelection": return new List<GameObject> {ChapterSelection()};
                case "LevelSelection": return new List<GameObject> {LevelSelection()};
                case "Game": return new List<GameObject> {Game()};
                case "ChapterComplete": return new List<GameObject> {ChapterComplete()};
                default: throw new ArgumentException("No scene " + sceneName);
            }
        }

        public static GameObject Prefab(string path)
        {
            switch (path)
            {
                case "Prefabs/AudioManager": return AudioManager();
                case "Prefabs/DailyBonusDialog": return DailyBonusDialog();
                case "Prefabs/SettingsDialog": return SettingsDialog();
                case "Prefabs/ShopDialog": return ShopDialog();
                case "Prefabs/GameMenuDialog": return GameMenuDialog();
                case "Prefabs/LevelCompleteDialog": return LevelCompleteDialog();
                case "Prefabs/RateDialog": return RateDialog();
                case "Prefabs/AchievementUnlockedDialog": return AchievementUnlockedDialog();
                case "Prefabs/RankingProfileCreationDialog": return RankingProfileCreationDialog();
                default: return null;
            }
        }

        // ----- building blocks -----

        private static T Blank<T>(string name) where T : Object, new() => new T {name = name};

        private static GameObject Node(string name, Transform parent = null, bool active = true)
        {
            var node = new GameObject(name);
            node.transform.SetParent(parent);
            node.SetActive(active);
            return node;
        }

        private static T Add<T>(string name, Transform parent, bool active = true) where T : Component =>
            Node(name, parent, active).AddComponent<T>();

        private static Text Label(string name, Transform parent, string key = null)
        {
            var text = Add<Text>(name, parent);
            if (key != null) text.gameObject.AddComponent<LocalizedText>().Key = key;
            return text;
        }

        private static Image Picture(string name, Transform parent, string sprite = null, string tag = "Untagged")
        {
            var image = Add<Image>(name, parent);
            if (sprite != null) image.sprite = Blank<Sprite>(sprite);
            image.gameObject.tag = tag;
            return image;
        }

        /// <summary>A button wired to a method of the target, with a localized caption when a key is given.</summary>
        private static Button Press(string name, Transform parent, Object target, string method,
            string captionKey = null, params object[] args)
        {
            var button = Picture(name, parent).gameObject.AddComponent<Button>();
            button.onClick.AddPersistent(target, method, args);
            if (captionKey != null) Label(name + "Text", button.transform, captionKey);
            return button;
        }

        private static T Root<T>(string name) where T : Component => Node(name).AddComponent<T>();

        private static void Panels(Transform parent, bool pauseButton = false)
        {
            var fuelPanel = Node("FuelPanel", parent).AddComponent<FuelPanel>();
            fuelPanel.FuelText = Label("FuelText", fuelPanel.transform);
            Press("AddFuel", fuelPanel.transform, fuelPanel, "AddFuel");

            var pointsPanel = Node("PointsPanel", parent).AddComponent<PointsPanel>();
            pointsPanel.PointsText = Label("PointsText", pointsPanel.transform);
            if (pauseButton) pointsPanel.PauseButton = Press("Pause", pointsPanel.transform, pointsPanel, "Pause");
        }

        private static void Sky(Transform parent, bool meteors = true)
        {
            Image Template(string name) => Picture(name, null, null, "Star");

            var stars = Add<StarsManager>("Stars", parent);
            stars.BigStar = Template("BigStar");
            stars.MidStar = Template("MidStar");
            stars.SmallStar = Template("SmallStar");
            if (!meteors) return;
            Add<MeteorsManager>("Meteors", parent).ItemPrefab = Template("Meteor");
        }

        // ----- scenes -----

        private static List<GameObject> Loading()
        {
            var player = Root<Player>("Player");
            player.Words = Assets.Words;

            var rankingService = Root<RankingService>("RankingService");
            // The rank badges carry a vehicle.
            string[] vehicles =
            {
                "Plane", null, "Biplane", null, "Balloon", null, "Seaplane", null, null, "Helicopter", null, null,
                "Blimp", null, "Rocket", null, null
            };
            rankingService.Achievements = vehicles.Select((vehicle, i) => new Achievement
            {
                BadgeSprite = Blank<Sprite>($"Achievement{i}Badge"),
                VehicleAnimName = vehicle
            }).ToList();

            return new List<GameObject>
            {
                Root<Initiator>("Initiator").gameObject,
                Root<LoadingController>("LoadingController").gameObject,
                player.gameObject,
                rankingService.gameObject,
                Root<Purchaser>("Purchaser").gameObject
            };
        }

        private static GameObject Home()
        {
            var home = Root<HomeController>("Home");
            var t = home.transform;
            Picture("Background", t, "HomeBackground");
            Sky(t);
            home.VehicleAnimator = Add<Animator>("Vehicle", t);
            Panels(t);
            Press("Play", t, home, "Play", "Play");
            Press("Ranking", t, home, "Ranking");
            Press("Settings", t, home, "Settings");
            Press("Shop", t, home, "Shop");
            Press("Facebook", t, home, "Facebook");
            return home.gameObject;
        }

        private static LeaderboardCell LeaderboardRow(string name, Transform parent)
        {
            var cell = Add<LeaderboardCell>(name, parent);
            cell.Assets = Assets.Leaderboard;
            cell.PlacementText = Label("Placement", cell.transform);
            cell.NameText = Label("Name", cell.transform);
            cell.ScoreText = Label("Score", cell.transform);
            cell.AvatarImage = Picture("Avatar", cell.transform);
            return cell;
        }

        private static GameObject Ranking()
        {
            var ranking = Root<RankingController>("Ranking");
            var t = ranking.transform;
            Picture("Background", t, "RankingBackground");
            Panels(t);

            var tabs = Add<Toggle>("Tabs", t);
            tabs.isOn = false;
            tabs.onValueChanged.AddPersistent(ranking, "TabsValueChange");
            ranking.AchievementsText = Label("AchievementsText", tabs.transform, "ACHIEVEMENTS");
            ranking.LeaderboardText = Label("LeaderboardText", tabs.transform, "LEADERBOARD");

            var achievements = Add<AchievementsController>("Achievements", t);
            var achievementCell = Add<AchievementCell>("Achievement", null);
            achievementCell.LockedBadgeSprite = Blank<Sprite>("LockedBadge");
            achievementCell.BadgeImage = Picture("Badge", achievementCell.transform);
            achievementCell.NameText = Label("Name", achievementCell.transform);
            achievementCell.DescriptionText = Label("Description", achievementCell.transform);
            achievements.AchievementsScrollRect = Add<LoopVerticalScrollRect>("AchievementsList", achievements.transform);
            achievements.AchievementsScrollRect.CellPrefab = achievementCell.gameObject;
            ranking.AchievementsController = achievements;

            var leaderboard = Add<LeaderboardController>("Leaderboard", t, false);
            leaderboard.Assets = Assets.Leaderboard;
            leaderboard.ScoresScrollRect = Add<LoopVerticalScrollRect>("Scores", leaderboard.transform);
            leaderboard.ScoresScrollRect.CellPrefab = LeaderboardRow("Row", null).gameObject;
            ranking.LeaderboardController = leaderboard;
            ranking.LeaderboardPlayerCell = LeaderboardRow("PlayerCell", t);

            ranking.LoadingImage = Picture("LoadingImage", Node("Loading", t).transform, "Spinner");
            Press("Back", t, ranking, "Back");
            return ranking.gameObject;
        }

        private static GameObject ChapterSelection()
        {
            var selection = Root<ChapterSelectionController>("ChapterSelection");
            var t = selection.transform;
            selection.Chapters = Assets.Chapters;
            selection.BackgroundImage = Picture("Background", t, null, "Chapter");
            selection.BackgroundImage2 = Picture("Background2", t, null, "Chapter");
            Sky(t);
            selection.MoonImage = Picture("Moon", t, "Moon", "Chapter");
            selection.CloudsImage = Picture("Clouds", t, "Clouds", "Chapter");
            // The moon and the clouds sit up in the sky: ResetPositions reads a zero position as never stored.
            selection.MoonImage.transform.localPosition = new Vector3(0f, 700f, 0f);
            selection.CloudsImage.transform.localPosition = new Vector3(0f, 400f, 0f);
            selection.CloudsImage2 = Picture("Clouds2", t, "Clouds", "Chapter");
            selection.GroundImage = Picture("Ground", t, null, "Chapter");
            selection.GroundImage2 = Picture("Ground2", t, null, "Chapter");
            Panels(t);
            Label("Title", t, "CHAPTERS");
            selection.ChapterText = Label("ChapterText", t);
            selection.ChapterNameText = Label("ChapterNameText", t);

            selection.RankCompletionPanel = Add<CanvasGroup>("RankCompletion", t);
            selection.PointsText = Label("PointsText", selection.RankCompletionPanel.transform);

            selection.StartButtonText = Label("StartText", Press("Start", t, selection, "Play").transform, "Start");
            selection.LockBlackout = Picture("LockBlackout", t, "Lock");
            selection.UnlockButtonText = Label("UnlockText",
                Press("Unlock", selection.LockBlackout.transform, selection, "Unlock").transform);
            selection.NewChapterText = Label("NewChapterText", t, "NewChapter");
            selection.ComingSoonText = Label("ComingSoonText", t, "ComingSoon");
            // The lock and the coming-soon texts keep their alpha ("Finish"): hidden ones are not faded back in.
            foreach (var kept in new Component[] {selection.LockBlackout, selection.UnlockButtonText.transform.parent,
                         selection.UnlockButtonText, selection.NewChapterText, selection.ComingSoonText})
                kept.gameObject.tag = "Finish";

            var indicator = Add<PositionIndicator>("PositionIndicator", t);
            indicator.ActiveDotSprite = Blank<Sprite>("DotActive");
            indicator.InactiveDotSprite = Blank<Sprite>("Dot");
            indicator.Dots = Assets.Chapters.Data.Select((c, i) => Picture("Dot" + i, indicator.transform)).ToArray();
            selection.PositionIndicator = indicator;

            Press("Back", t, selection, "Back");
            return selection.gameObject;
        }

        private static GameObject LevelSelection()
        {
            var selection = Root<LevelSelectionController>("LevelSelection");
            var t = selection.transform;
            selection.Chapters = Assets.Chapters;
            selection.BackgroundImage = Picture("Background", t);
            selection.GroundImage = Picture("Ground", t);
            Sky(t, false);
            var content = Add<CanvasGroup>("Content", t).transform;
            Panels(content);
            selection.ChapterNameText = Label("ChapterNameText", content);

            var levelPanel = Add<LevelPanel>("Level", null);
            levelPanel.gameObject.AddComponent<Image>();
            levelPanel.gameObject.AddComponent<Button>();
            levelPanel.RankIcons = Assets.RankIcons;
            levelPanel.RankIconImage = Picture("RankIcon", levelPanel.transform);
            levelPanel.LevelText = Label("LevelText", levelPanel.transform);
            levelPanel.StarAnimator = levelPanel.gameObject.AddComponent<Animator>();
            Add<LevelController>("Levels", content).ItemPrefab = levelPanel;

            Press("Back", content, selection, "Back");
            return selection.gameObject;
        }

        private static VacantCharTile Tile(string name, bool fromWordPool)
        {
            var tile = Add<VacantCharTile>(name, null);
            tile.gameObject.AddComponent<Image>();
            var letter = Add<CharTile>(name + "Letter", tile.transform);
            letter.gameObject.AddComponent<Text>();
            letter.gameObject.AddComponent<Button>().onClick.AddPersistent(letter, "OnClick", fromWordPool);
            tile.CharTile = letter;
            return tile;
        }

        private static GameObject Game()
        {
            var game = Root<GameController>("Game");
            var t = game.transform;
            game.Chapters = Assets.Chapters;
            game.BackgroundImage = Picture("Background", t);
            game.GroundImage = Picture("Ground", t);
            Sky(t, false);
            Panels(t, true);
            game.ChapterNameText = Label("ChapterNameText", t);
            game.LevelNumText = Label("LevelNumText", t);

            game.TimerBar = Add<TimerBar>("TimerBar", t);
            game.TimerBar.FillImage = Picture("Fill", game.TimerBar.transform, "TimerFill");

            game.VacantCharTilesController = Add<VacantCharTilesController>("Slots", t);
            game.VacantCharTilesController.ItemPrefab = Tile("Slot", false);
            game.CharTilesController = Add<CharTilesController>("Tiles", t);
            game.CharTilesController.ItemPrefab = Tile("Tile", true);

            game.AnswerIndicator = Add<AnswerIndicator>("AnswerIndicator", t);
            game.AnswerIndicator.Image = game.AnswerIndicator.gameObject.AddComponent<Image>();
            game.AnswerIndicator.CorrectSprite = Blank<Sprite>("Correct");
            game.AnswerIndicator.WrongSprite = Blank<Sprite>("Wrong");

            Press("Hint", t, game, "Hint");
            Press("Shuffle", t, game, "Shuffle");

            game.TutorialSteps = Enumerable.Range(1, 4).Select(i =>
            {
                var step = Add<CanvasGroup>("TutorialStep" + i, t);
                Label("TutorialText", step.transform, "TutorialStep" + i);
                return step;
            }).ToList();
            return game.gameObject;
        }

        private static GameObject ChapterComplete()
        {
            var complete = Root<ChapterCompleteController>("ChapterComplete");
            var t = complete.transform;
            complete.Chapters = Assets.Chapters;
            Picture("Background", t, "ChapterCompleteBackground");
            Label("Title", t, "Chapter Clear!");
            Label("Congrats", t, "CONGRATS!");
            complete.BannerImage = Picture("Banner", t);
            complete.ChapterNameText = Label("ChapterNameText", t);
            Press("Continue", t, complete, "Continue", "Continue");
            return complete.gameObject;
        }

        // ----- prefabs -----

        private static GameObject AudioManager()
        {
            var audioManager = Root<AudioManager>("AudioManager");
            audioManager.SoundSource = Add<AudioSource>("Sound", audioManager.transform);
            audioManager.MusicSource = Add<AudioSource>("Music", audioManager.transform);
            foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            {
                field.SetValue(audioManager, Blank<AudioClip>(field.Name.Replace("Clip", string.Empty)));
            }

            return audioManager.gameObject;
        }

        /// <summary>A dialog: its first Image, a blackout, holds the sliding "Background" with the content.</summary>
        private static Transform Dialog<T>(string name, string titleKey, out T controller) where T : DialogController
        {
            controller = Root<T>(name);
            var background = Picture("Background", Picture("Blackout", controller.transform).transform, "DialogBackground");
            Label("Title", background.transform, titleKey);
            return background.transform;
        }

        private static GameObject DailyBonusDialog()
        {
            var content = Dialog("DailyBonusDialog", "DailyBonusTitle", out DailyBonusDialogController dialog);
            Label("Text", content, "DailyBonusText");
            dialog.ActiveBgSprite = Blank<Sprite>("DayActive");
            int[] fuel = {2, 3, 4, 5, 6, 8, 10};
            dialog.Items = fuel.Select((value, day) =>
            {
                var item = Picture("Item" + day, content, "Day").gameObject.AddComponent<DailyBonusItem>();
                item.DayText = Label("DayText", item.transform);
                item.ValueText = Label("ValueText", item.transform);
                item.ValueText.text = value.ToString();
                return item;
            }).ToArray();
            Press("Thanks", content, dialog, "Thanks", "Thanks!");
            return dialog.gameObject;
        }

        private static GameObject SettingsDialog()
        {
            var content = Dialog("SettingsDialog", "SETTINGS", out SettingsDialogController dialog);
            dialog.SwitchOnSprite = Blank<Sprite>("SwitchOn");
            dialog.SwitchOffSprite = Blank<Sprite>("SwitchOff");

            Switch Switch(string name, string method)
            {
                Label(name + "Label", content, name);
                var toggle = Picture(name + "Switch", content, "SwitchOn").gameObject.AddComponent<Switch>();
                toggle.onValueChanged.AddPersistent(dialog, method);
                return toggle;
            }

            dialog.MusicSwitch = Switch("Music", "Music");
            dialog.SoundSwitch = Switch("Sound", "Sound");
            dialog.NotificationSwitch = Switch("Notification", "Notification");

            Label("LanguageLabel", content, "Language");
            var language = Press("Language", content, dialog, "Language");
            dialog.LanguageFlagImage = language.GetComponent<Image>();
            dialog.LanguageLocaleText = Label("Locale", language.transform);
            dialog.Languages = new List<SettingsLanguage>
            {
                new SettingsLanguage {SystemLanguage = SystemLanguage.English, Locale = "EN", FlagSprite = Blank<Sprite>("FlagEN")},
                new SettingsLanguage {SystemLanguage = SystemLanguage.Polish, Locale = "PL", FlagSprite = Blank<Sprite>("FlagPL")}
            };
            dialog.Words = Assets.Words;

            Press("Contact", content, dialog, "Contact");
            Press("Close", content, dialog, "Close");
            return dialog.gameObject;
        }

        private static GameObject ShopDialog()
        {
            var content = Dialog("ShopDialog", "SHOP", out ShopDialogController dialog);
            dialog.WatchButtonText = Label("WatchButtonText", Press("Watch", content, dialog, "WatchAds").transform, "WATCH");
            for (var i = 0; i < 4; i++) Press("Buy" + i, content, dialog, "Buy", null, i);
            dialog.LoadingImage = Picture("LoadingImage", Picture("Spinner", content).transform, "Spinner");
            Press("Close", content, dialog, "Close");
            return dialog.gameObject;
        }

        private static GameObject GameMenuDialog()
        {
            var content = Dialog("GameMenuDialog", "PAUSE", out GameMenuDialogController dialog);
            Label("Info", content, "PauseInfo");
            Press("Resume", content, dialog, "Resume", "Resume");
            Press("Home", content, dialog, "Home");
            Press("Levels", content, dialog, "Levels");
            Press("Settings", content, dialog, "Settings");
            return dialog.gameObject;
        }

        private static GameObject LevelCompleteDialog()
        {
            var content = Dialog("LevelCompleteDialog", "LEVEL COMPLETE!", out LevelCompleteDialogController dialog);
            Label("GreatJob", content, "GREAT JOB!");
            dialog.Chapters = Assets.Chapters;
            dialog.BannerImage = Picture("Banner", content);
            dialog.RankIndicatorImage = Picture("RankIndicator", content);
            dialog.RankIndicator0Sprite = Assets.RankIcons.Sprites[0];
            dialog.RankIndicator1Sprite = Assets.RankIcons.Sprites[1];
            dialog.RankIndicator2Sprite = Assets.RankIcons.Sprites[2];
            dialog.RankIndicator3Sprite = Assets.RankIcons.Sprites[3];
            Press("Continue", content, dialog, "Continue", "Continue");
            Press("Replay", content, dialog, "Replay");
            Press("Ranking", content, dialog, "Ranking");
            Press("Share", content, dialog, "Share");
            return dialog.gameObject;
        }

        private static GameObject RateDialog()
        {
            var content = Dialog("RateDialog", "RateDialogTitle", out RateDialogController dialog);
            Label("Text", content, "RateGame");
            Press("Later", content, dialog, "Later", "Later");
            Press("Rate", content, dialog, "Rate", "Rate!");
            return dialog.gameObject;
        }

        private static GameObject AchievementUnlockedDialog()
        {
            var content = Dialog("AchievementUnlockedDialog", "CONGRATS!", out AchievementUnlockedDialogController dialog);
            dialog.BadgeImage = Picture("Badge", content);
            dialog.EarnedBadgeText = Label("EarnedBadgeText", content);
            Press("Continue", content, dialog, "Continue", "Continue");
            Press("ShareAndContinue", content, dialog, "ShareAndContinue", "Share & Continue");
            return dialog.gameObject;
        }

        private static GameObject RankingProfileCreationDialog()
        {
            var content = Dialog("RankingProfileCreationDialog", "CREATE PROFILE",
                out RankingProfileCreationDialogController dialog);
            dialog.LeftArrowSprite = Blank<Sprite>("LeftArrow");
            dialog.LeftNullArrowSprite = Blank<Sprite>("LeftArrowOff");
            dialog.RightArrowSprite = Blank<Sprite>("RightArrow");
            dialog.RightNullArrowSprite = Blank<Sprite>("RightArrowOff");
            dialog.SelectedAvatarImage = Picture("SelectedAvatar", content);
            dialog.SelectedAvatarImage.sprite = Assets.Leaderboard.AvatarSprites[0];
            dialog.LeftArrowImage = Picture("Arrow", Press("LeftArrow", content, dialog, "LeftArrow").transform);
            dialog.RightArrowImage = Picture("Arrow", Press("RightArrow", content, dialog, "RightArrow").transform);

            var avatarCell = Add<AvatarCell>("AvatarCell", null);
            avatarCell.AvatarImage = avatarCell.gameObject.AddComponent<Image>();
            avatarCell.gameObject.AddComponent<Button>().onClick.AddPersistent(avatarCell, "Select");
            dialog.AvatarScrollRect = Add<LoopHorizontalScrollRect>("Avatars", content);
            dialog.AvatarScrollRect.CellPrefab = avatarCell.gameObject;
            dialog.AvatarScrollRect.totalCount = Assets.Leaderboard.AvatarSprites.Length;

            Label("NicknameLabel", content, "Nickname");
            dialog.NicknameInputField = Add<InputField>("Nickname", content);
            dialog.ErrorText = Label("ErrorText", content);
            dialog.CreateProfileButton = Press("CreateProfile", content, dialog, "CreateProfile", "CREATE PROFILE");
            Press("Close", content, dialog, "Close");
            return dialog.gameObject;
        }
    }
}
