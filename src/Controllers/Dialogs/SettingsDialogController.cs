/*
 * Settings dialog. Awake shows a banner ad if one is loaded and syncs the music, sound and
 * notification switches with stored values. Each switch handler swaps the switch sprite and
 * applies the change. The language button steps through the Languages list. UpdateLanguage then
 * spreads the new language to this dialog, any open scene controller, the word data, the player's
 * rank points and the achievements, and stores it. Close hides the banner except on the Home
 * scene.
 */
using System.Collections.Generic;
using System.Linq;
using Ads.Admob;
using Controllers.Scenes;
using Data;
using ExUnity;
using Managers;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Switch = UnityEngine.UI.Switch;

namespace Controllers.Dialogs
{
    public class SettingsDialogController : DialogController
    {
        public Sprite SwitchOnSprite;

        public Sprite SwitchOffSprite;

        public Switch MusicSwitch;

        public Switch SoundSwitch;

        public Switch NotificationSwitch;

        public UnityEngine.UI.Image LanguageFlagImage;

        public UnityEngine.UI.Text LanguageLocaleText;

        public List<SettingsLanguage> Languages;

        public Words Words;

        protected override void Awake()
        {
            base.Awake();

            var admobController = SingletonUnity<AdmobController>.Instance;
            if (admobController.IsReadyBanner())
            {
                admobController.ShowBanner();
            }

            MusicSwitch.isOn = AudioManager.IsMusicOn;
            SoundSwitch.isOn = AudioManager.IsSoundOn;
            NotificationSwitch.isOn = PrefsManager.IsNotificationOn();

            // Awake runs UpdateLanguage too, so opening the dialog reapplies the current language
            // everywhere.
            UpdateLanguage();
        }

        public override void Close()
        {
            base.Close();

            if (SceneManager.GetActiveScene().name != "Home")
            {
                SingletonUnity<AdmobController>.Instance.HideBanner();
            }
        }

        public void Language()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();

            // FindIndex gives -1 for an unlisted language, which becomes index 0 here. With three
            // languages at index 2, the +1 gives 3, which wraps to 0.
            var currentLanguageIndex =
                Languages.FindIndex(x => x.SystemLanguage == Singleton<LanguageManager>.Instance.CurrentLanguage.Id) +
                1;
            if (currentLanguageIndex >= Languages.Count)
            {
                currentLanguageIndex = 0;
            }

            Singleton<LanguageManager>.Instance.SetCurrentLanguage(Languages[currentLanguageIndex].SystemLanguage,
                updateComponents: true, logging: true);
            UpdateLanguage();
        }

        private void UpdateLanguage()
        {
            var settingsLanguage =
                Languages.FirstOrDefault(x => x.SystemLanguage
                                              == Singleton<LanguageManager>.Instance.CurrentLanguage.Id);
            // An unlisted language keeps the previous flag and locale text, but the rest of the
            // refresh still runs.
            if (settingsLanguage != null)
            {
                LanguageFlagImage.sprite = settingsLanguage.FlagSprite;
                LanguageLocaleText.text = settingsLanguage.Locale;
            }

            UpdateLocalization();
            // Each lookup covers one scene that may be loaded while the dialog is open; a scene
            // that is not loaded has nothing to refresh.
            Helpers.FindObjectOfType<HomeController>()?.UpdateLocalization();
            Helpers.FindObjectOfType<ChapterSelectionController>()?.UpdateLocalization();
            Helpers.FindObjectOfType<GameController>()?.UpdateLanguage();
            Helpers.FindObjectOfType<ChapterCompleteController>()?.UpdateLocalization();

            // Flags the word data for reloading.
            Words.RequireReload = true;

            var player = SingletonUnity<Player>.Instance;
            // Assigning the value to itself makes the property setter run again with the same
            // value.
            player.RankPoints = player.RankPoints;

            // The new language is stored through PrefsManager.
            PrefsManager.SetLanguage(Singleton<LanguageManager>.Instance.CurrentLanguage.Id);

            var rankingService = SingletonUnity<Services.RankingService>.Instance;
            rankingService.UpdateAchievementsLanguage();
        }

        public void Music(bool on)
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();
            MusicSwitch.GetComponent<UnityEngine.UI.Image>().sprite = on ? SwitchOnSprite : SwitchOffSprite;
            if (on)
            {
                SingletonUnity<AudioManager>.Instance.TurnOnMusic();
            }
            else
            {
                SingletonUnity<AudioManager>.Instance.TurnOffMusic();
            }
        }

        public void Sound(bool on)
        {
            SoundSwitch.GetComponent<UnityEngine.UI.Image>().sprite = on ? SwitchOnSprite : SwitchOffSprite;
            if (on)
            {
                SingletonUnity<AudioManager>.Instance.TurnOnSound();
            }
            else
            {
                SingletonUnity<AudioManager>.Instance.TurnOffSound();
            }

            // Here the tap comes after the change, while the other handlers play it first.
            SingletonUnity<AudioManager>.Instance.PlayTap();
        }

        public void Notification(bool on)
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();
            NotificationSwitch.GetComponent<UnityEngine.UI.Image>().sprite = on ? SwitchOnSprite : SwitchOffSprite;
            if (on)
            {
                PrefsManager.SetNotificationOn();
            }
            else
            {
                PrefsManager.SetNotificationOff();
            }
        }
        
        public void Contact()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();
            // Opens the same store page as the rate dialog's Rate.
            Others.Utils.OpenRatePage();
        }
    }
}
