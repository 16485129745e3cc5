/*
 * Covers badges, the ranking screen and the online leaderboard, seeding the App42 storage and
 * scoreboard services with profiles and scores through the same calls the game makes. PutOnServer
 * writes a profile document and a score, OpenLeaderboard enters the leaderboard tab, and
 * SwitchLanguage changes the language, which also selects a different score board. Tests set
 * nicknames, rank points and earned badges through PrefsManager or Player before or after Start,
 * then read results from Screen, engine reports and the active scene.
 */
using System;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp;
using Controllers;
using Data;
using ExUnity;
using Managers;
using Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class RankingTests : GameTest
    {
        /// <summary>
        /// Discards both the result and the error of the seeding calls, so a failed seed only shows
        /// up in later assertions.
        /// </summary>
        private static readonly LeaderboardController.CallBack Ignored = new LeaderboardController.CallBack(r => { }, e => { });

        /// <summary>Puts a player with a profile and a score on the server, through the server's own calls.</summary>
        private static void PutOnServer(string name, int avatarId, int score)
        {
            // The profile is inserted as a JSON document with name and avatarId into the ranking
            // service's profiles collection, with the name interpolated straight into the JSON
            // text.
            App42API.BuildStorageService().InsertJSONDocument(RankingService.DatabaseName,
                RankingService.ProfilesCollectionName, $"{{\"name\":\"{name}\",\"avatarId\":{avatarId}}}", Ignored);
            // Scores go to the "RankingEnglish" board, so seeded players only show up while the
            // language is English.
            App42API.BuildScoreBoardService().SaveUserScore("RankingEnglish", name, score, Ignored);
        }

        private static void OpenLeaderboard()
        {
            Do("press Ranking");
            Engine.Run(0.5f);
            // The ranking screen first shows achievements; toggling the tabs switches to the
            // leaderboard, which then gets time to load.
            Do("toggle Tabs");
            Engine.Run(0.1f);
        }

        /// <summary>From the ranking screen, back Home, to the next language in Settings.</summary>
        private static void SwitchLanguage()
        {
            Do("press Back");
            Do("press Settings");
            Do("press Language");
            Do("press Close");
            Engine.Run(0.5f);
        }

        [Fact]
        public void ALevelEarnsTheFirstNewBadge_OneAtATime_ByItsCondition()
        {
            Start();
            // 44 rank points together with a zero-star level 10 already meet the conditions of the
            // first three badges.
            PrefsManager.SetRankPoints(44);
            PrefsManager.SetLevelState(LevelState.ZeroRank, 0, 9);

            OpenLevel(1);
            // Solving level 1 earns only badge 0, shown in a dialog, even though the later badges'
            // conditions also hold.
            Solve();

            Assert.Contains("dialogs: AchievementUnlockedDialog", Screen);
            Assert.Contains("Background/Badge [Achievement0Badge]", Screen);
            Assert.Equal("Plane", PrefsManager.GetVehicleAnim());
            var rankingService = SingletonUnity<RankingService>.Instance;
            // Each call earns at most the next badge and returns its index; the call that earns
            // badge 2 also switches the vehicle animation to "Biplane", and -1 means none is left
            // to earn.
            Assert.Equal(1, rankingService.CheckForEarningAchievement());
            Assert.Equal("Plane", PrefsManager.GetVehicleAnim());
            Assert.Equal(2, rankingService.CheckForEarningAchievement());
            Assert.Equal("Biplane", PrefsManager.GetVehicleAnim());
            Assert.Equal(-1, rankingService.CheckForEarningAchievement());
            Assert.True(PrefsManager.IsAchievementEarned(2));
            Assert.False(PrefsManager.IsAchievementEarned(3));
        }

        [Fact]
        public void RankingOpensOnAchievements_OneCellPerBadge_InTheCurrentLanguage()
        {
            Start();
            PrefsManager.EarnAchievement(1);
            // Dismisses the dialog left open after Start before the ranking button can be pressed.
            Do("press Thanks");
            Do("press Ranking");
            Engine.Run(0.5f);

            Assert.Contains("banner hidden", Engine.Reports);
            var screen = Screen;
            // One cell per badge, 17 in all; cell numbers are one-based, so "#2" shows badge 1,
            // the only one earned, and the others show the locked badge.
            Assert.Equal(17, screen.Split('\n').Count(line => line.Contains("Achievement/Name")));
            Assert.Contains("Achievement/Badge#1 [LockedBadge]", screen);
            Assert.Contains("Achievement/Badge#2 [Achievement1Badge]", screen);
            Assert.Contains("Achievement/Badge#3 [LockedBadge]", screen);
            Assert.Contains("Achievement/Name#2: MAYAN", screen);
            Assert.Contains("Achievement/Description#17: Space badge\nComplete chapter 10", screen);

            SwitchLanguage();
            Do("press Ranking");
            Engine.Run(0.5f);
            // After switching language the same cell shows the badge name in the new language.
            Assert.Contains("Achievement/Name#2: MAJOWIE", Screen);
        }

        [Fact]
        public void ProfileCreation_ChecksTheNickname_ThenStoresTheProfileAndShowsItsCell()
        {
            PutOnServer("Rival", 4, 20);
            // 51 seeded players all score above 0, so a new player with 0 points places 52nd.
            for (var i = 0; i < 50; i++) PutOnServer("Racer" + i, 0, 30 + i);
            Start();
            Do("press Thanks");
            OpenLeaderboard();
            Assert.Contains("dialogs: RankingProfileCreationDialog", Screen);

            // Each nickname must fail with its message: empty or containing a space fails the
            // allowed-characters check, two letters are too short, sixteen too long, banned
            // fragments fail even inside a longer name, and a name stored on the server is taken.
            foreach (var (nickname, message) in new[]
            {
                ("", "can only contains"), ("ab c", "can only contains"), ("ab", "is too short"),
                ("abcdefghijklmnop", "is too long"), ("xAdminx", "contains banned"), ("kurw", "contains banned"),
                ("Rival", "already taken")
            })
            {
                Do("type Nickname " + nickname);
                Do("press CreateProfile");
                Assert.Contains("ErrorText: Nickname " + message, Screen);
            }

            Do("press RightArrow");
            Do("press LeftArrow");
            // The arrows leave the avatar page where it was; the one-based third cell selects
            // avatar 2.
            Do("press AvatarCell#3");
            Do("type Nickname Tester");
            Do("press CreateProfile");
            Engine.Run(0.5f);

            Assert.Equal("Tester", PrefsManager.GetNickname());
            // An empty dialog list shows that the creation dialog closed once the profile was
            // stored.
            Assert.Contains("dialogs: \n", Screen);
            AssertPlayerCell("Placement#51: 52\n", "Name#51: Tester\n", "Score#51: 0\n", "Avatar#51 [Avatar2]");

            // A restart shows the same cell, so the profile survives a new Start.
            Start();
            OpenLeaderboard();
            AssertPlayerCell("Placement#51: 52\n", "Name#51: Tester\n", "Score#51: 0\n", "Avatar#51 [Avatar2]");

            Environment.SetEnvironmentVariable("LC_ALL", "pl_PL.UTF-8");
            Start();
            OpenLeaderboard();
            // Under a Polish locale the player cell has no index suffix and an empty placement,
            // yet it still shows the stored name, score and avatar.
            AssertPlayerCell("Placement: \n", "Name: Tester\n", "Score: 0\n", "Avatar [Avatar2]");
        }

        private static void AssertPlayerCell(params string[] lines)
        {
            var screen = Screen;
            foreach (var line in lines) Assert.Contains("PlayerCell/" + line, screen);
        }

        [Fact]
        public void Leaderboard_ListsTheLanguagesBoardInScoreOrder_AndFollowsRankPoints()
        {
            PutOnServer("Rival", 4, 20);
            // Seeding the server with the nickname the player uses ties that server entry to the
            // local player.
            PutOnServer("Tester", 2, 0);
            PrefsManager.SetNickname("Tester");
            Start();
            SingletonUnity<Player>.Instance.RankPoints = 12;
            Do("press Thanks");
            OpenLeaderboard();

            var screen = Screen;
            Assert.Contains("Row/Placement#1: 1\n", screen);
            Assert.Contains("Row/Name#1: Rival\n", screen);
            Assert.Contains("Row/Score#1: 20\n", screen);
            Assert.Contains("Row/Avatar#1 [Avatar4]", screen);
            Assert.Contains("Row/Name#2: Tester\n", screen);
            Assert.Contains("PlayerCell/Placement#3: 2\n", screen);
            // The player cell shows the local 12 rank points instead of the 0 stored on the
            // server, and places second behind Rival's 20.
            Assert.Contains("PlayerCell/Score#3: 12\n", screen);

            SingletonUnity<Player>.Instance.RankPoints = 25;
            // Toggling away and back reloads the board, which now ranks the player first with 25
            // points.
            Do("toggle Tabs");
            Do("toggle Tabs");
            Engine.Run(0.1f);
            Assert.Contains("Row/Name#1: Tester\n", Screen);
            Assert.Contains("PlayerCell/Placement#3: 1\n", Screen);

            SwitchLanguage();
            OpenLeaderboard();
            Do("toggle Tabs");
            Engine.Run(0.1f);
            screen = Screen;
            // The other language's board holds none of the seeded players, and there the player's
            // score reads 0.
            Assert.DoesNotContain("Rival", screen);
            Assert.Contains("PlayerCell/Score#2: 0\n", screen);
        }

        [Fact]
        public void BackEscapeAndClose_GoHome_OrToLevelSelectionFromALevel()
        {
            Start();
            OpenLevel(1);
            Solve();
            Do("press Later");
            Engine.Run(0.5f);
            Do("press Ranking");
            Engine.Run(0.5f);
            // Ranking opened from a level goes back to level selection, with the back key as with
            // the Back button.
            Do("back");
            Engine.Run(0.5f);
            Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);

            SceneSwitcher.GoToGame();
            // The return target also holds when scenes are switched directly: opened from the
            // game, ranking goes back to level selection, and opened from Home it goes back to
            // Home.
            SceneSwitcher.GoToRanking();
            Do("press Back");
            Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);

            SceneSwitcher.GoToHome();
            SceneSwitcher.GoToRanking();
            Do("back");
            Assert.Equal("Home", SceneManager.GetActiveScene().name);

            OpenLeaderboard();
            // Close on the leaderboard also returns Home.
            Do("press Close");
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
        }
    }
}
