/*
 * Pause menu shown over a level. It shows a banner ad if one is loaded, and on close it hides the
 * banner and resumes the level timer. Home and Levels switch scenes before closing. Settings opens
 * the settings dialog on top while this menu stays open.
 */
using Ads.Admob;
using ExUnity;
using Managers;
using UI;
using UnityEngine;

namespace Controllers.Dialogs
{
    public class GameMenuDialogController : DialogController
    {
        protected override void Awake()
        {
            base.Awake();

            var admobController = SingletonUnity<AdmobController>.Instance;
            if (admobController.IsReadyBanner())
            {
                admobController.ShowBanner();
            }
        }

        public override void Close()
        {
            base.Close();

            SingletonUnity<AdmobController>.Instance.HideBanner();

            // The timer is found by type; with none in the scene, nothing is resumed.
            var timerBar = FindObjectOfType<TimerBar>();
            if (timerBar == null)
            {
                return;
            }

            timerBar.Resume();
        }

        public void Resume()
        {
            Close();
        }

        public void Home()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();
            SceneSwitcher.GoToHome();
            Close();
        }

        public void Levels()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();
            SceneSwitcher.GoToLevelSelection();
            Close();
        }

        public void Settings()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();
            Instantiate(Resources.Load("Prefabs/SettingsDialog"));
        }
    }
}
