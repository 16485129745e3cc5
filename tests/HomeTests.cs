/*
 * These tests cover the Home screen and its dialogs. They check the daily bonus cycle, the
 * language switch, the music and sound switches, the outside pages and the vehicle animation,
 * rewarded ads, purchases, and the shop opened from inside a level. Each test drives the game with
 * host commands, sets or reads saved values through PrefsManager, and reads Fuel and other state
 * from the singletons. Calling Start again boots the game over the same data folder, and the tests
 * treat that as a restart that keeps the saved values. Times are compared as Unix seconds against
 * the current UTC clock.
 */
using System;
using System.Linq;
using Data;
using ExUnity;
using Managers;
using UI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HomeTests : GameTest
    {
        private static int Now => DateTime.UtcNow.ToUnixTimestamp();

        private static int Fuel => SingletonUnity<Player>.Instance.Fuel;

        /// <summary>
        /// Matches by name prefix and returns the first component of type T whose name starts with
        /// it.
        /// </summary>
        private static T Find<T>(string name) where T : Component =>
            Engine.AllComponents(false).OfType<T>().First(c => c.name.StartsWith(name));

        /// <summary>
        /// Boots, claims the daily bonus and gives the dialog 0.5 s to close.
        /// </summary>
        private static void StartAndClaim()
        {
            Start();
            Do("press Thanks");
            Engine.Run(0.5f);
        }

        [Fact]
        public void DailyBonus_PaysTheMarkedDay_ThenWaitsADay_WrapsAfterDay7_AndRestartsAfterTwoDays()
        {
            Start();
            Assert.Contains("Background/Item0 [DayActive]", Screen);
            Do("press Thanks");
            // The host throws for a second press of Thanks, so the bonus can be claimed only once
            // per showing.
            Assert.Throws<InvalidOperationException>(() => Do("press Thanks"));
            Engine.Run(0.5f);
            // Day 0 pays 2 fuel: 20 to 22, as the later restart at day 0 shows by going from 35 to
            // 37.
            Assert.Equal(22, Fuel);
            Assert.Equal(1, PrefsManager.GetDailyBonusDay());
            // The next bonus is due a day (86400 s) later. 86399 allows for the clock passing a
            // second boundary.
            Assert.InRange(PrefsManager.GetDailyBonusTime() - Now, 86399, 86400);

            Start();
            Assert.DoesNotContain("DailyBonusDialog", Screen);

            // With the due time one second past, the next start offers day 1, which pays 3 fuel
            // (22 to 25).
            PrefsManager.SetDailyBonusTime(Now - 1);
            Start();
            Assert.Contains("Background/Item1 [DayActive]", Screen);
            Do("press Thanks");
            Assert.Equal(25, Fuel);

            // Day index 6 is the seventh day: it pays 10 fuel (25 to 35) and wraps the counter
            // back to 0.
            PrefsManager.SetDailyBonusDay(6);
            PrefsManager.SetDailyBonusTime(Now - 1);
            Start();
            Do("press Thanks");
            Assert.Equal(35, Fuel);
            Assert.Equal(0, PrefsManager.GetDailyBonusDay());

            PrefsManager.SetDailyBonusDay(3);
            // More than a day past the due time, the streak restarts at day 0 instead of paying
            // day 3, and day 3 shows as a plain day.
            PrefsManager.SetDailyBonusTime(Now - 86401);
            Start();
            Assert.Contains("Background/Item0 [DayActive]", Screen);
            Assert.Contains("Background/Item3 [Day]", Screen);
            Do("press Thanks");
            Assert.Equal(37, Fuel);
        }

        [Fact]
        public void Language_CyclesLabelsAndRankPoints_AndIsSavedForTheNextStart()
        {
            StartAndClaim();
            // The 7 points are set while English is on. Polish then shows 0, and switching back
            // shows 7 again.
            SingletonUnity<Player>.Instance.RankPoints = 7;
            Do("press Settings");
            Do("press Language");
            var screen = Screen;
            Assert.Contains("Home/Play/PlayText: Graj", screen);
            Assert.Contains("Background/Title: USTAWIENIA", screen);
            Assert.Contains("Language [FlagPL]", screen);
            Assert.Contains("Language/Locale: PL", screen);
            Assert.Contains("Home/PointsPanel/PointsText: 0", screen);
            // The Polish achievement name is kept so that the English one can be compared against
            // it after the switch back.
            var polishName = SingletonUnity<Services.RankingService>.Instance.Achievements[0].Name;
            Assert.True(SingletonUnity<Player>.Instance.Words.RequireReload);

            // After the restart Polish is still on, so the language was saved.
            Start();
            Assert.Contains("Home/Play/PlayText: Graj", Screen);
            Do("press Settings");
            // A second press cycles back to English, which is saved as the SystemLanguage value.
            Do("press Language");
            Assert.Contains("Home/Play/PlayText: Play", Screen);
            Assert.Contains("Home/PointsPanel/PointsText: 7", Screen);
            Assert.NotEqual(polishName, SingletonUnity<Services.RankingService>.Instance.Achievements[0].Name);
            Assert.Equal((int) SystemLanguage.English, PrefsManager.GetLanguage());
        }

        [Fact]
        public void MusicAndSoundSwitches_SetTheSources_AndShowTheSavedStateAfterARestart()
        {
            StartAndClaim();
            var audio = SingletonUnity<AudioManager>.Instance;
            Do("press Settings");
            Do("toggle MusicSwitch");
            Do("toggle SoundSwitch");
            Assert.False(audio.MusicSource.isPlaying);
            Assert.Equal(0f, audio.MusicSource.volume);
            Assert.Equal(0f, audio.SoundSource.volume);
            Assert.Contains("MusicSwitch [SwitchOff]", Screen);

            // Home starts the theme on each visit while the music is off: the next track comes a minute
            // after the last start only, not after the one before too.
            var replayed = 0f;
            for (var visit = 0; visit < 2; visit++)
            {
                Do("press Close");
                Do("press Play");
                Engine.Run(2f);
                Do("back");
                replayed = Time.time;
                Do("press Settings");
                Do("toggle MusicSwitch");
                Do("toggle MusicSwitch");
            }

            // Runs until 59.5 s after the last visit's start, which is still silent. One more
            // second passes the one-minute mark, and the next track plays.
            Engine.Run(replayed + 59.5f - Time.time);
            Assert.False(audio.MusicSource.isPlaying);
            Engine.Run(1f);
            Assert.True(audio.MusicSource.isPlaying);

            // After the restart the switches show the saved off states, while the notification
            // switch keeps its default on state.
            Start();
            Do("press Settings");
            Assert.False(Find<Toggle>("MusicSwitch").isOn);
            Assert.False(Find<Toggle>("SoundSwitch").isOn);
            Assert.True(Find<Toggle>("NotificationSwitch").isOn);
            audio = SingletonUnity<AudioManager>.Instance;
            Assert.Equal(0f, audio.SoundSource.volume);
            // Turning the music back on plays it at 0.75 volume and saves the setting.
            Do("toggle MusicSwitch");
            Assert.True(audio.MusicSource.isPlaying);
            Assert.Equal(0.75f, audio.MusicSource.volume);
            Assert.True(PrefsManager.IsMusicOn());
        }

        [Fact]
        public void FacebookAndContactOpenTheirWebPages_AndOnlyThePlaneTogglesItsEasterEgg()
        {
            StartAndClaim();
            Do("press Facebook");
            // Engine.Reports records each page the game asks to open.
            Assert.Contains("opened https://www.facebook.com/examplestudio/", Engine.Reports);
            Do("press Settings");
            Do("press Contact");
            Assert.Contains("opened https://play.google.com/store/apps/details?id=word.travel.puzzle.game", Engine.Reports);

            // The call command invokes a HomeController method by name. Selecting the plane shows
            // its easter egg animation, and deselecting it brings back the plain one. After
            // switching to Biplane, selecting keeps the Biplane state.
            Do("call HomeController VehicleSelected");
            Assert.Contains("Home/Vehicle <PlaneEasterEgg>", Screen);
            Do("call HomeController VehicleDeselected");
            Assert.Contains("Home/Vehicle <Plane>", Screen);
            Do("call HomeController SetVehicleAnim Biplane");
            Do("call HomeController VehicleSelected");
            Assert.Contains("Home/Vehicle <Biplane>", Screen);
        }

        [Fact]
        public void RewardedAds_GiveFuel_UpToTheLimit_ThenTheWaitSurvivesARestart()
        {
            StartAndClaim();
            Do("press Shop");
            // Four presses in one frame, then one step to deliver the rewards: each pays 2 fuel,
            // taking 22 to 30.
            for (var i = 0; i < 4; i++) Do("press Watch");
            Engine.Step();
            Assert.Equal(30, Fuel);
            Assert.Equal(4, PrefsManager.GetRewardsAdsWatchedInPeriod());
            Assert.Contains("Watch/WatchButtonText: WATCH", Screen);

            // The fifth ad pays 2 more and starts a one-hour wait, during which Watch can't be
            // pressed.
            Do("press Watch");
            Engine.Step();
            Assert.Equal(32, Fuel);
            Assert.Contains("Watch/WatchButtonText: 01:00:00", Screen);
            Assert.Throws<InvalidOperationException>(() => Do("press Watch"));

            Start();
            Do("press Shop");
            Engine.Run(0.1f);
            // After the restart the wait is still running, showing either the full hour or a few
            // seconds under it.
            Assert.Matches(@"WatchButtonText: (01:00:00|59:5\d)", Screen);
        }

        [Fact]
        public void AdWait_CountsDownEverySecond_ToWatchAgain()
        {
            StartAndClaim();
            PrefsManager.SetRewardAdAvailableAt(Now + 2);
            Do("press Shop");
            Engine.Run(0.1f);
            // The remaining wait reads 1 or 2 s, depending on when the display ticks.
            Assert.Matches("WatchButtonText: 00:0[12]", Screen);
            Do("wait 3");
            Assert.Contains("WatchButtonText: WATCH", Screen);
            Do("press Watch");
            // Once the wait is over a single ad pays 2 fuel (22 to 24).
            Assert.Equal(24, Fuel);
        }

        [Fact]
        public void Purchase_ShowsTheSpinnerAndRefusesClose_ThenADeclinedOneAddsNothing_AndAPaidOneAddsFuel()
        {
            StartAndClaim();
            Do("press Shop");
            Do("press Buy1");
            // One frame is enough for the spinner to appear.
            Engine.Step();
            Assert.Contains("Spinner/LoadingImage [Spinner]", Screen);
            // Close is refused while the purchase runs. After 1.5 s the purchase is declined, the
            // spinner goes, the shop stays open and fuel stays at 22.
            Do("press Close");
            Engine.Run(1.5f);
            Assert.Contains("purchase afuel1 declined", Engine.Reports);
            Assert.Contains("dialogs: ShopDialog", Screen);
            Assert.DoesNotContain("LoadingImage", Screen);
            Assert.Equal(22, Fuel);

            UnityPurchasing.PaysPurchases = true;
            Do("press Buy2");
            Engine.Run(1.5f);
            // Once purchases are paid, the second pack adds 200 fuel (22 to 222).
            Assert.Equal(222, Fuel);
        }

        [Fact]
        public void ShopInALevel_OpensOnAHintWithoutFuel_StopsTheTimer_AndCloseResumesItAndHidesTheBanner()
        {
            StartAndClaim();
            PrefsManager.SetTutorialToOff();
            Do("press Play");
            Engine.Run(1f);
            Do("press Start");
            Engine.Run(1f);
            Do("press Level");
            Engine.Run(1f);
            // With 1 fuel the hint can't be paid for, so pressing Hint opens the shop, which shows
            // the banner.
            SingletonUnity<Player>.Instance.Fuel = 1;
            Do("press Hint");
            Engine.Run(0.5f);
            Assert.Contains("dialogs: ShopDialog", Screen);
            Assert.Equal("banner shown", Engine.Reports.Last());
            var fill = Find<TimerBar>("TimerBar").FillImage;
            var stopped = fill.fillAmount;
            Engine.Run(1f);
            // The timer bar doesn't move while the shop is open.
            Assert.Equal(stopped, fill.fillAmount);

            Do("press Close");
            Engine.Run(1f);
            // Closing the shop lets the timer run again and hides the banner, and the fuel stays
            // at 1 because no hint was spent.
            Assert.True(fill.fillAmount < stopped);
            Assert.Equal("banner hidden", Engine.Reports.Last());
            Assert.Equal(1, Fuel);
        }
    }
}
