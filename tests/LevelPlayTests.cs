/*
 * Drives complete game sessions through the UI, checking what each action leaves on screen, in
 * sound, fuel, rank points and saved progress. Helpers read state straight from the game's
 * singletons and from the text dump in Screen. Letters rebuilds a word from the dump's lines,
 * which is how tile and slot contents get compared with the current answer. Each test calls Start
 * before anything else and then sets saved state through PrefsManager before opening a level, so
 * the setup decides which dialogs and rewards appear.
 */
using System.Linq;
using Data;
using ExUnity;
using Managers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelPlayTests : GameTest
    {
        /// <summary>
        /// The word the level currently expects next: the first entry of the current pool's
        /// answers, which changes as words are solved.
        /// </summary>
        private static string Answer => Game.CurrentWordsPool.Answers[0];

        /// <summary>
        /// Fraction of the timer bar still filled, where 1 means full; tests compare it across
        /// engine time to see whether the timer runs.
        /// </summary>
        private static float Fill => Game.TimerBar.FillImage.fillAmount;

        private static int Fuel => SingletonUnity<Player>.Instance.Fuel;

        /// <summary>
        /// Name of the last one-shot clip given to the sound source, used to check which effect an
        /// action played.
        /// </summary>
        private static string Sound => SingletonUnity<AudioManager>.Instance.SoundSource.LastOneShot.name;

        /// <summary>The visible letters of the rack ("TileLetter") or of the filled slots ("SlotLetter").</summary>
        private static string Letters(string tile) => string.Concat(Screen.Split('\n')
            .Where(l => l.Contains("/" + tile)).Select(l => l.Trim().Last()));

        /// <summary>Presses a button (the back key when null) and lets a second pass.</summary>
        private static void Press(string button)
        {
            Do(button == null ? "back" : "press " + button);
            // One second of engine time lets scene loads and dialog animations finish before the
            // caller looks at Screen.
            Engine.Run(1f);
        }

        /// <summary>
        /// Compares the rack in its shown order with every answer, so a rack that spells any answer
        /// as dealt fails.
        /// </summary>
        private static void AssertRackIsNoAnswer() =>
            Assert.DoesNotContain(Letters("TileLetter"), Game.CurrentWordsPool.Answers);

        [Fact]
        public void ALevelIsSolvedByTappingTiles_ShuffledToNewOrders_ToTheLevelCompleteDialog()
        {
            Start();
            // Arguments are state, chapter, then zero-based level, so index 1 is the level shown
            // as "Level 2".
            PrefsManager.SetLevelState(LevelState.NotPlayed, 0, 1);
            OpenLevel(2);
            Assert.Contains("Game/ChapterNameText: MAYAN", Screen);
            Assert.Contains("Game/LevelNumText: Level 2", Screen);
            Assert.Contains("Game/Background [Chapter0Background]", Screen);
            Engine.Run(3f);
            // After three seconds the timer bar must have drained below full, proving the timer
            // runs on a normal level.
            Assert.True(Fill < 1f);

            var rack = Letters("TileLetter");
            Do("press TileLetter#2");
            // "TileLetter#2" is one-based, hence rack[1]: that letter moves alone into the slots.
            Assert.Equal(rack[1].ToString(), Letters("SlotLetter"));
            Do("press SlotLetter");
            // The returned letter may land in a different place, so both racks are sorted and
            // compared as sets of letters rather than in order.
            Assert.Equal(string.Concat(rack.OrderBy(c => c)), string.Concat(Letters("TileLetter").OrderBy(c => c)));
            Assert.Equal("", Letters("SlotLetter"));

            // Ten rounds, one per word; the level-complete dialog only comes after all of them.
            for (var i = 0; i < 10; i++)
            {
                AssertRackIsNoAnswer();
                // Each of eight shuffles must change the order and still not spell an answer.
                for (var shuffle = 0; shuffle < 8; shuffle++)
                {
                    rack = Letters("TileLetter");
                    Do("press Shuffle");
                    Assert.NotEqual(rack, Letters("TileLetter"));
                    AssertRackIsNoAnswer();
                }

                var word = Answer;
                var fill = Fill;
                Tap(word);
                Assert.Equal(word, Letters("SlotLetter"));
                // A single frame is enough for the correct-word sound and indicator; the half
                // second after it lets the word clear before the next round.
                Engine.Step();
                Assert.Equal("Correct", Sound);
                Assert.Contains("Game/AnswerIndicator [Correct]", Screen);
                Engine.Run(0.5f);
                // Only the first correct word must raise the timer bar; later rounds are exempt
                // from this check.
                Assert.True(i > 0 || Fill > fill);
            }

            Engine.Run(1f);
            Assert.Contains("dialogs: LevelCompleteDialog", Screen);
            Assert.Contains("RankIndicator [Rank3Stars]", Screen);
            Assert.Contains("Banner [Chapter0Banner]", Screen);
            // A fresh three-star solve adds exactly 3 rank points.
            Assert.Equal(3, SingletonUnity<Player>.Instance.RankPoints);
            // Completing level index 1 leaves the saved state of level index 2 at NotPlayed.
            Assert.Equal(LevelState.NotPlayed, PrefsManager.GetLevelState(0, 2));

            Press("Share");
            // The share action is recognised only through an engine report that starts with
            // "shared ".
            Assert.Contains(Engine.Reports, r => r.StartsWith("shared "));
            Press("Ranking");
            Assert.Contains("scene: Ranking", Screen);
        }

        [Fact]
        public void AWrongWordIsGivenBack_AndAHintAfterItDuplicatesNoLetter()
        {
            Start();
            OpenLevel(1);
            // A wrong word whose second letter is the answer's first: its slots keep no stale letter.
            string Wrong() => Answer[1] + Answer.Substring(0, 1) + Answer.Substring(2);
            while (Answer[0] == Answer[1] || Game.CurrentWordsPool.Answers.Contains(Wrong())) Solve(1);
            var answer = Answer;
            var wrong = Wrong();

            Tap(wrong);
            Engine.Step();
            Assert.Contains("Game/AnswerIndicator [Wrong]", Screen);
            Engine.Run(0.5f);
            // After the wrong indicator all tiles return: slots are empty, the rack is whole and
            // the expected word is unchanged.
            Assert.Equal("", Letters("SlotLetter"));
            Assert.Equal(answer.Length, Letters("TileLetter").Length);
            Assert.Equal(answer, Answer);

            Tap(answer.Substring(0, 1));
            Do("press Hint");
            // With the first letter tapped, the hint adds only the second one, giving two slot
            // letters and two fewer tiles.
            Assert.Equal(answer.Substring(0, 2), Letters("SlotLetter"));
            Assert.Equal(answer.Length - 2, Letters("TileLetter").Length);
        }

        [Fact]
        public void AHintCostsTwoFuel_PlacingTheFirstMissingLetter_ElseOpensTheShop()
        {
            Start();
            OpenLevel(1);
            while (Answer.Distinct().Count() < Answer.Length) Solve(1);
            var answer = Answer;
            var fuel = Fuel;
            // The answer's second letter is tapped first, so it sits in the first slot where it
            // does not belong.
            Tap(answer.Substring(1, 1));
            Do("press Hint");
            Assert.Equal(fuel - 2, Fuel);
            // The hint costs 2 fuel and leaves only the answer's first letter in the slots, and
            // the rack is one tile short, so the misplaced letter went back to the rack.
            Assert.Equal(answer.Substring(0, 1), Letters("SlotLetter"));
            Assert.Equal(answer.Length - 1, Letters("TileLetter").Length);
            Assert.Equal("Hint", Sound);

            // With 1 fuel, less than the hint's cost of 2, the hint opens the shop instead, and
            // neither fuel nor slots change.
            SingletonUnity<Player>.Instance.Fuel = 1;
            Press("Hint");
            Assert.Contains("dialogs: ShopDialog", Screen);
            Assert.Equal(1, Fuel);
            Assert.Equal(answer.Substring(0, 1), Letters("SlotLetter"));
        }

        [Fact]
        public void TheTutorialRunsOnTheFirstGame_ThenTheLevelStarts()
        {
            Start();
            // The second argument opens level 1 as the tutorial.
            OpenLevel(1, true);
            Assert.Contains("Game/LevelNumText: Tutorial", Screen);
            Assert.Contains("TutorialStep1/TutorialText: Make a correct word", Screen);
            var rack = Letters("TileLetter");
            var fuel = Fuel;
            Do("press TileLetter#1");
            Do("press Hint");
            Do("press Shuffle");
            Engine.Run(2f);
            // During the first tutorial step, tile, hint and shuffle presses do nothing, no fuel
            // is spent and the timer stays full.
            Assert.Equal(rack, Letters("TileLetter"));
            Assert.Equal(fuel, Fuel);
            Assert.Equal(1f, Fill);

            // Each "up" advances one step, showing the new step's text and removing the previous
            // step; a fifth "up" ends the tutorial.
            for (var step = 2; step <= 4; step++)
            {
                Do("up");
                Assert.Contains($"TutorialStep{step}/TutorialText", Screen);
                Assert.DoesNotContain($"TutorialStep{step - 1}/", Screen);
            }

            Do("up");
            Assert.DoesNotContain("TutorialStep", Screen);
            Solve(1);
            Assert.Contains("Game/LevelNumText: Level 1", Screen);
            // Once the tutorial is finished it is no longer due, and the level runs with its
            // timer.
            Assert.False(PrefsManager.ShowTutorial());
            Engine.Run(2f);
            Assert.True(Fill < 1f);
        }

        [Fact]
        public void ThePauseMenuStopsTheTimer_OpensOnce_AndEachButtonWorks()
        {
            Start();
            OpenLevel(1);
            Do("press Pause");
            var fill = Fill;
            // While paused the fill must not move at all over two seconds.
            Engine.Run(2f);
            Assert.Equal(fill, Fill);
            // A second Pause press must not stack another menu: the dialog list afterwards holds
            // only the menu and the settings dialog.
            Do("press Pause");
            Press("Settings");
            Assert.Contains("dialogs: GameMenuDialog, SettingsDialog", Screen);
            Do("press Close");
            Do("press Resume");
            Engine.Run(2f);
            Assert.True(Fill < fill);

            Do("back");
            // After two back presses exactly GameMenuDialog is listed; the trailing newline in the
            // expected text rules out any further dialog.
            Press(null);
            Assert.Contains("dialogs: GameMenuDialog\n", Screen);
            Press("Levels");
            Assert.Contains("scene: LevelSelection", Screen);
            Press("Level#1");
            Do("press Pause");
            Press("Home");
            Assert.Contains("scene: Home", Screen);
        }

        [Fact]
        public void Level10_GivesPointsForImprovementsOnly_FuelOnce_BadgesFirst_ThenTheChapterComplete()
        {
            Start();
            // Levels 1 to 9 of chapter 0 are three-star and level 10 is unplayed, so finishing it
            // completes the chapter; 13 starting points put the badge thresholds within reach.
            for (var level = 0; level < 9; level++) PrefsManager.SetLevelState(LevelState.ThreeRank, 0, level);
            PrefsManager.SetLevelState(LevelState.NotPlayed, 0, 9);
            var player = SingletonUnity<Player>.Instance;
            player.RankPoints = 13;
            OpenLevel(10);
            var fuel = Fuel;
            Solve(9);
            // Thirty seconds before the last word costs one star: the solve earns 2 stars and 2
            // points (13 to 15) plus 6 fuel for a first completion.
            Engine.Run(30f);
            Solve(1);
            Engine.Run(1f);
            Assert.Equal(15, player.RankPoints);
            Assert.Equal(fuel + 6, Fuel);
            // The badge dialog comes before the level-complete dialog and leads to it on Continue.
            Assert.Contains("dialogs: AchievementUnlockedDialog", Screen);
            Assert.Contains("Badge [Achievement0Badge]", Screen);
            Assert.Contains("ENTHUSIAST Badge", Screen);
            Press("Continue");
            Assert.Contains("dialogs: LevelCompleteDialog", Screen);
            Assert.Contains("RankIndicator [Rank2Stars]", Screen);

            Do("press Replay");
            // A fast replay raises the result from 2 to 3 stars and adds only that 1-point
            // improvement (15 to 16), with no fuel this time, and earns the next badge.
            Solve();
            Engine.Run(1f);
            Assert.Equal(16, player.RankPoints);
            Assert.Equal(fuel + 6, Fuel);
            Assert.Contains("Badge [Achievement1Badge]", Screen);
            Press("ShareAndContinue");
            Assert.Contains(Engine.Reports, r => r.StartsWith("shared "));
            Assert.Contains("dialogs: LevelCompleteDialog", Screen);

            Do("press Replay");
            Solve(9);
            // Sixty-one seconds before the last word gives 0 stars, below the best result, so rank
            // points stay at 16.
            Engine.Run(61f);
            Solve(1);
            Engine.Run(1f);
            Assert.Equal(16, player.RankPoints);
            Assert.Contains("RankIndicator [Rank0Stars]", Screen);
            // Because this is the chapter's last level, Continue leads to the chapter-complete
            // scene instead of level selection.
            Press("Continue");
            Assert.Contains("scene: ChapterComplete", Screen);
            Assert.Equal("ChapterCompleted", Sound);
            Assert.Contains("ChapterComplete/Banner [Chapter0Banner]", Screen);
            Assert.Contains("ChapterComplete/ChapterNameText: MAYAN", Screen);
            Press(null);
            Assert.Contains("scene: ChapterSelection", Screen);
        }

        [Fact]
        public void TheRateDialogComesOnceOnItsLevels_RateNeverAgain_AndOneInterstitialInFiveMinutes()
        {
            Start();
            OpenLevel(1);
            Solve();
            Engine.Run(1f);
            // The rate dialog shows after level 1 and, on Later, yields to the level-complete
            // dialog.
            Assert.Contains("dialogs: RateDialog", Screen);
            Press("Later");
            Assert.Contains("dialogs: LevelCompleteDialog", Screen);
            Press("Continue");
            Assert.Contains("scene: LevelSelection", Screen);
            // Exactly one interstitial report appears on the way to level selection.
            Assert.Single(Engine.Reports, "interstitial ad shown");

            Press("Level#1");
            Solve();
            Engine.Run(1f);
            Assert.Contains("dialogs: LevelCompleteDialog", Screen);
            Press("Continue");
            // A second completion shortly after shows no rate dialog and no second interstitial;
            // the count stays at one.
            Assert.Single(Engine.Reports, "interstitial ad shown");

            // Marking level index 2 unplayed makes "Level#3" a fresh level, where the rate dialog
            // is expected again.
            PrefsManager.SetLevelState(LevelState.NotPlayed, 0, 2);
            Press("Level#3");
            Solve();
            Engine.Run(1f);
            var fuel = Fuel;
            Press("Rate");
            Assert.Contains(Engine.Reports, r => r.StartsWith("opened https://play.google.com/"));
            // Rating opens a Google Play link and rewards 16 fuel.
            Assert.Equal(fuel + 16, Fuel);
            Assert.Contains("dialogs: LevelCompleteDialog", Screen);

            // Level 7 is another rate-dialog level, yet after rating only the level-complete
            // dialog appears.
            PrefsManager.SetLevelState(LevelState.NotPlayed, 0, 6);
            Press("Continue");
            Press("Level#7");
            Solve();
            Engine.Run(1f);
            Assert.Contains("dialogs: LevelCompleteDialog", Screen);
        }
    }
}
