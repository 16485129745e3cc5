/*
 * These tests drive the chapter and level selection screens with the host's text commands, then
 * read the result from the lines of Screen, from PrefsManager and from the Player singleton. They
 * check that the chapter carousel wraps round to a Coming Soon page and that unlocking a chapter
 * needs enough rank points. They check that the level grid shows the saved level states and starts
 * only the current or passed levels. They also check that the word lists are parsed again after a
 * language switch and that every language gives ten chapters of ten levels with consistent word
 * pools.
 */
using System;
using System.Linq;
using Controllers.Scenes;
using Data;
using ExUnity;
using Managers;
using Panels;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ChapterAndLevelTests : GameTest
    {
        /// <summary>A swipe, then time for the slide and the page's controls to settle.</summary>
        private static void Swipe(string direction)
        {
            Do("swipe " + direction);
            Engine.Run(0.5f);
        }

        /// <summary>
        /// Boots the game, closes the daily bonus with Thanks and opens the chapter screen; the 2 s
        /// let that scene load.
        /// </summary>
        private static void OpenChapters()
        {
            Start();
            Do("press Thanks");
            Do("press Play");
            Engine.Run(2f);
        }

        [Fact]
        public void ChapterPagesWrapRound_EndOnComingSoon_AndUnlockNeedsRankPoints()
        {
            OpenChapters();
            Assert.Contains("ChapterSelection/ChapterText: CHAPTER 1", Screen);
            Assert.Contains("ChapterNameText: Mayan", Screen);
            Assert.Contains("PointsText#2: 0/30", Screen);
            Assert.Contains("Dot0 [DotActive]", Screen);

            // Swiping right from chapter 1 wraps round to the last page, Dot10. Dots 0 to 9 are
            // the ten chapters, so this eleventh page is the Coming Soon page: it has no chapter
            // text, and its last screen line lists only the AddFuel and Back buttons.
            Swipe("right");
            Assert.Contains("NewChapterText: NEW CHAPTER", Screen);
            Assert.Contains("ComingSoonText: Coming Soon!", Screen);
            Assert.Contains("Dot10 [DotActive]", Screen);
            Assert.DoesNotContain("/ChapterText:", Screen);
            Assert.Equal("buttons: AddFuel, Back", Screen.Trim().Split('\n').Last());

            // Swiping left from that last page wraps forward to chapter 1.
            Swipe("left");
            Assert.Contains("ChapterText: CHAPTER 1", Screen);

            // A second swipe while the first slide still moves is ignored.
            Do("swipe left");
            Engine.Run(0.1f);
            // Only 0.1 s after the ignored swipe, this swipe counts and then gets its 0.5 s. It
            // lands one page on, chapter 2, not chapter 3.
            Swipe("left");
            Assert.Contains("ChapterText: CHAPTER 2", Screen);
            Assert.Contains("Dot1 [DotActive]", Screen);
            // Chapter 2 costs 15 rank points, and while it is locked the page has no Start
            // control.
            Assert.Contains("UnlockText: 15", Screen);
            Assert.DoesNotContain("Start", Screen);

            // 14 points is one short, so Unlock leaves the chapter locked and the cost still
            // shown.
            PrefsManager.SetRankPoints(14);
            Do("press Unlock");
            Engine.Run(0.1f);
            Assert.False(PrefsManager.IsChapterUnlocked(1));
            Assert.Contains("UnlockText: 15", Screen);

            PrefsManager.SetRankPoints(15);
            Do("press Unlock");
            Engine.Run(0.1f);
            Assert.True(PrefsManager.IsChapterUnlocked(1));
            // With exactly 15 points the chapter unlocks and the points stay at 15, so the cost is
            // a threshold and is not spent.
            Assert.Equal(15, PrefsManager.GetRankPoints());
            Assert.Contains("Start/StartText: Start", Screen);
            Assert.DoesNotContain("Unlock", Screen);

            Do("back");
            Engine.Run(0.5f);
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LevelGridShowsSavedStates_AndStartsOnlyUnlockedLevels()
        {
            Start();
            // Chapter indexes count from 0 and labels from 1. Unlocking index 1 before the screen
            // opens makes it open on CHAPTER 2.
            PrefsManager.UnlockChapter(1);
            Do("press Thanks");
            Do("press Play");
            Engine.Run(2f);
            Assert.Contains("ChapterText: CHAPTER 2", Screen);

            // The moon's position is kept so that the check after coming back from LevelSelection
            // can compare against it.
            var moon = Engine.AllComponents(false).OfType<ChapterSelectionController>().Single().MoonImage.transform;
            var sky = moon.position;
            Do("press Start");
            Engine.Run(0.1f);
            Do("press Start");
            Engine.Run(2f);
            Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
            Assert.Contains("ChapterNameText: ASIAN TEMPLES", Screen);
            // On a fresh save only the first level is current, and the tenth is locked.
            Assert.Contains("Levels/Level#1 <Current>", Screen);
            Assert.Contains("Levels/Level#10 <Locked>", Screen);
            Assert.Contains("LevelText#10: 10", Screen);
            var panels = Engine.AllComponents(false).OfType<LevelPanel>().ToList();
            Assert.Equal(10, panels.Count);
            // LevelText counts from 1, so subtracting 1 gives the level index for
            // GetLevelPosition. A saved position of 5 or less must put the panel left of its
            // parent's centre (negative local x), for example 3 gives x < 0 and 6 gives x >= 0.
            foreach (var panel in panels)
            {
                var level = int.Parse(panel.LevelText.text) - 1;
                Assert.Equal(PrefsManager.GetLevelPosition(1, level) <= 5, panel.transform.localPosition.x < 0);
            }

            // Level 2 is not open yet on a fresh save, so pressing it keeps LevelSelection active.
            Do("press Level#2");
            Engine.Run(0.5f);
            Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);

            Do("back");
            Engine.Run(2f);
            Assert.Contains("ChapterText: CHAPTER 2", Screen);
            // Going back restores the moon to the exact position it had before Start.
            Assert.Equal(sky, moon.position);

            // The arguments are state, chapter index and level index. Levels 1 and 2 of chapter 2
            // become passed with 1 and 3 stars, and the not-played third level becomes the current
            // one, leaving the fourth locked.
            PrefsManager.SetLevelState(LevelState.OneRank, 1, 0);
            PrefsManager.SetLevelState(LevelState.ThreeRank, 1, 1);
            PrefsManager.SetLevelState(LevelState.NotPlayed, 1, 2);
            Do("press Start");
            Engine.Run(2f);
            Assert.Contains("Levels/Level#1 <Passed>", Screen);
            Assert.Contains("Level/RankIcon#1 [Rank1Stars]", Screen);
            Assert.Contains("Level/RankIcon#2 [Rank3Stars]", Screen);
            Assert.Contains("Levels/Level#3 <Current>", Screen);
            Assert.Contains("Levels/Level#4 <Locked>", Screen);

            Do("press Level#3");
            Engine.Run(0.5f);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            // Player stores 0-based indexes, so CHAPTER 2, Level#3 is chapter 1, level 2.
            Assert.Equal(1, SingletonUnity<Player>.Instance.CurrentChapter);
            Assert.Equal(2, SingletonUnity<Player>.Instance.CurrentLevel);
        }

        [Fact]
        public void LevelSelectionParsesTheWordsOfTheLanguage_AgainAfterASwitch()
        {
            OpenChapters();
            Do("press Start");
            Engine.Run(2f);
            // The same Words object is read again after the switch, so its content is replaced in
            // place.
            var words = SingletonUnity<Player>.Instance.Words;
            Assert.Equal("CAT", words.GetWordsPool(-1, -1)[0].Answers[0]);

            Do("back");
            Engine.Run(2f);
            // The second back reaches Home. Pressing Language once switches from English to
            // Polish, and the same first word then reads KOT.
            Do("back");
            Engine.Run(1f);
            Do("press Settings");
            Do("press Language");
            Do("press Close");
            Do("press Play");
            Engine.Run(2f);
            Do("press Start");
            Engine.Run(2f);
            Assert.Equal("KOT", words.GetWordsPool(-1, -1)[0].Answers[0]);
        }

        [Theory]
        [InlineData(SystemLanguage.English)]
        [InlineData(SystemLanguage.Polish)]
        public void EveryWordListHasTenChaptersOfTenLevels_WithSolvablePools(SystemLanguage language)
        {
            Start();
            Singleton<LanguageManager>.Instance.SetCurrentLanguage(language, false, false);
            Assert.Equal(language, Singleton<LanguageManager>.Instance.CurrentLanguage.Id);
            var words = SingletonUnity<Player>.Instance.Words;
            // Setting RequireReload makes the parse run again for the language just set.
            words.RequireReload = true;
            words.ParseWordsPoolsForCurrentLanguage();

            // Chapter and level -1 give a single extra pool outside the grid. Index 10 of either
            // throws, so both indexes run from 0 to 9.
            Assert.Single(words.GetWordsPool(-1, -1));
            Assert.Throws<InvalidOperationException>(() => words.GetWordsPool(10, 0));
            Assert.Throws<InvalidOperationException>(() => words.GetWordsPool(0, 10));
            // Each of the 100 levels must have at least 10 pools. The extra pool is added so that
            // it goes through the same checks.
            var pools = Enumerable.Range(0, 10).SelectMany(chapter => Enumerable.Range(0, 10).Select(level =>
            {
                var levelPools = words.GetWordsPool(chapter, level);
                Assert.True(levelPools.Count >= 10, $"chapter {chapter + 1} level {level + 1}");
                return levelPools;
            })).SelectMany(p => p).Concat(words.GetWordsPool(-1, -1));

            foreach (var pool in pools)
            {
                // Every answer must use exactly the pool's letters: sorting both must give the
                // same string.
                var letters = new string(pool.Chars.OrderBy(c => c).ToArray());
                Assert.All(pool.Answers, answer => Assert.Equal(letters, new string(answer.OrderBy(c => c).ToArray())));
                // Counts the distinct orders of the letters as n! divided by the factorial of each
                // letter's count. For example, AAB gives 3!/(2!·1!) = 3. The distinct answers must
                // be fewer than that, so at least one order of the letters is not an answer.
                var arrangements = Factorial(letters.Length) /
                                   letters.GroupBy(c => c).Aggregate(1L, (product, g) => product * Factorial(g.Count()));
                Assert.True(pool.Answers.Distinct().Count() < arrangements, string.Join("|", pool.Answers));
            }
        }

        /// <summary>
        /// Recursive; values up to 20! fit in a long.
        /// </summary>
        private static long Factorial(int n) => n <= 1 ? 1 : n * Factorial(n - 1);
    }
}
