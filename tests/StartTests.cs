/*
 * Checks what Start leaves behind: which scenes are loaded and active, a single audio manager, the
 * daily bonus with 20 fuel, and saved level positions that are in range with no two neighbours
 * alike. It also shows that the device locale picks the language until a saved choice replaces it.
 */
using System;
using System.Linq;
using Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartLoadsEveryScene_ActivatesHome_AndSavesLevelPositions()
        {
            Start();

            Assert.Equal("Home", SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName("Loading").isLoaded);
            Assert.True(SceneManager.GetSceneByName("ChapterComplete").isLoaded);
            Assert.Single(Engine.AllComponents(true).OfType<AudioManager>());
            Assert.Contains("dialogs: DailyBonusDialog", Screen);
            Assert.Contains("FuelText: 20", Screen);
            for (var chapter = 0; chapter < 10; chapter++)
            {
                // Ten levels per chapter, for chapters 0 to 9.
                var positions = Enumerable.Range(0, 10).Select(level => PrefsManager.GetLevelPosition(chapter, level)).ToList();
                Assert.All(positions, p => Assert.InRange(p, 2, 9));
                // Zip pairs each level's position with the one before it, so no two consecutive
                // levels share a position.
                Assert.All(positions.Skip(1).Zip(positions), pair => Assert.NotEqual(pair.First, pair.Second));
            }
        }

        [Fact]
        public void DeviceLanguageIsUsed_UntilASavedChoiceBeatsIt()
        {
            Environment.SetEnvironmentVariable("LC_ALL", "pl_PL.UTF-8");
            Start();
            Assert.Contains("Home/Play/PlayText: Graj", Screen);

            // A saved choice overrides the Polish locale on the next Start.
            PrefsManager.SetLanguage(SystemLanguage.English);
            Start();
            Assert.Contains("Home/Play/PlayText: Play", Screen);
        }
    }
}
