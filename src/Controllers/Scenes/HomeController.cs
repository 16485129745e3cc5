/*
 * Drives the home screen. Activating it restores the saved vehicle animation, starts the star and
 * meteor effects, may open the daily bonus dialog, starts the main theme if no music is playing
 * and shows the banner ad. The button handlers play a tap sound and then open a dialog prefab or
 * switch scenes.
 */
using System;
using ExUnity;
using Managers;
using UnityEngine;

namespace Controllers.Scenes
{
    public class HomeController : BaseController
    {
        public Animator VehicleAnimator;

        public override void OnSceneActivate()
        {
            base.OnSceneActivate();

            SetVehicleAnim(PrefsManager.GetVehicleAnim());

            GetComponentInChildren<StarsManager>().Run();
            GetComponentInChildren<MeteorsManager>().Run();

            CheckForDailyBonus();

            // Checking isPlaying stops music already running from another screen from being
            // restarted.
            if (!SingletonUnity<AudioManager>.Instance.MusicSource.isPlaying)
                SingletonUnity<AudioManager>.Instance.PlayMainTheme();

            SingletonUnity<Ads.Admob.AdmobController>.Instance.ShowBanner();
        }

        public override void OnSceneDeactivate()
        {
            base.OnSceneDeactivate();

            GetComponentInChildren<StarsManager>().Stop();
            GetComponentInChildren<MeteorsManager>().Stop();
        }

        public void VehicleSelected()
        {
            // Only toggles from the "Plane" state on animator layer 0; any other vehicle animation
            // is left alone.
            if (!VehicleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Plane")) return;

            SetVehicleAnim("PlaneEasterEgg");
        }

        public void VehicleDeselected()
        {
            if (!VehicleAnimator.GetCurrentAnimatorStateInfo(0).IsName("PlaneEasterEgg")) return;

            SetVehicleAnim("Plane");
        }

        public void Play()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();

            SceneSwitcher.GoToChapterSelection(true);
        }

        public void Settings()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();

            Instantiate(Resources.Load("Prefabs/SettingsDialog"));
        }

        public void Shop()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();

            Instantiate(Resources.Load("Prefabs/ShopDialog"));
        }

        public void Ranking()
        {
            // The banner is hidden before leaving for the ranking scene.
            SingletonUnity<Ads.Admob.AdmobController>.Instance.HideBanner();

            SingletonUnity<AudioManager>.Instance.PlayTap();

            SceneSwitcher.GoToRanking();
        }

        public void Facebook()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();

            Others.Utils.OpenFacebookPage();
        }

        public void SetVehicleAnim(string animToPlay)
        {
            VehicleAnimator.Play(animToPlay);
        }

        private void CheckForDailyBonus()
        {
            var dailyBonusTime = PrefsManager.GetDailyBonusTime();

            // The dialog opens when no time is stored (0) or when the stored time lies before the
            // current UTC time as converted by ToUnixTimestamp.
            if (dailyBonusTime == 0 || dailyBonusTime < DateTime.UtcNow.ToUnixTimestamp())
                Instantiate(Resources.Load("Prefabs/DailyBonusDialog"));
        }
    }
}
