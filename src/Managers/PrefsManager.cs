/*
 * Reads and writes game, audio, language and player settings in PlayerPrefs. Most keys and values
 * pass through Xifrat.Encrypt when stored and through Xifrat.Decrypt when read back, and every
 * getter supplies its own default for a missing key. Rank points, chapter states and level states
 * add the current language's Id to the key, so each language keeps separate progress; those calls
 * need LanguageManager.Instance to be ready. Most setters call PlayerPrefs.Save right away.
 */
using ExUnity;
using Data;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Класс-менеджер для работы с PlayerPrefs
    /// </summary>
    public static class PrefsManager
    {
//Game
        public static bool IsNoAdsOn()
        {
            // The flag is set only when the stored string equals the encrypted 1. A missing key
            // falls back to the encrypted 0, which gives false.
            return PlayerPrefs.GetString(Xifrat.Encrypt("NoAds"), Xifrat.Encrypt(0)) == Xifrat.Encrypt(1);
        }

        public static void SetNoAdsActive()
        {
            PlayerPrefs.SetString(Xifrat.Encrypt("NoAds"), Xifrat.Encrypt(1));
            PlayerPrefs.Save();
        }

        public static bool IsRated()
        {
            return PlayerPrefs.GetString(Xifrat.Encrypt("Rated"), Xifrat.Encrypt(0)) == Xifrat.Encrypt(1);
        }

        public static void SetToRated()
        {
            PlayerPrefs.SetString(Xifrat.Encrypt("Rated"), Xifrat.Encrypt(1));
            PlayerPrefs.Save();
        }

        public static bool HasBeenRateDialogShowOn(int chapterId, int levelId)
        {
            // The key includes both ids, so each chapter and level pair is tracked on its own. The
            // default of -1 decodes to a value other than 1, which reads as not shown.
            var key = Xifrat.Encrypt($"Rate_{chapterId}_{levelId}");
            var value = PlayerPrefs.GetString(key, Xifrat.Encrypt(-1));
            return Xifrat.Decrypt(value).ToInt() == 1;
        }

        public static void RateDialogShowedOn(int chapterId, int levelId)
        {
            var key = Xifrat.Encrypt($"Rate_{chapterId}_{levelId}");
            PlayerPrefs.SetString(key, Xifrat.Encrypt(1));
            PlayerPrefs.Save();
        }

        //Audio
        public static void SetMusicOn()
        {
            // Stored through PlayerPrefsEx rather than encrypted. The getters below default to
            // true, so music, sound, notifications and the tutorial are on until they are switched
            // off.
            PlayerPrefsEx.SetBool("MusicOn", true);
            PlayerPrefs.Save();
        }

        public static void SetMusicOff()
        {
            PlayerPrefsEx.SetBool("MusicOn", false);
            PlayerPrefs.Save();
        }

        public static bool IsMusicOn()
        {
            return PlayerPrefsEx.GetBool("MusicOn", true);
        }

        public static void SetSoundOn()
        {
            PlayerPrefsEx.SetBool("SoundOn", true);
            PlayerPrefs.Save();
        }

        public static void SetSoundOff()
        {
            PlayerPrefsEx.SetBool("SoundOn", false);
            PlayerPrefs.Save();
        }

        public static bool IsSoundOn()
        {
            return PlayerPrefsEx.GetBool("SoundOn", true);
        }

        //Notification
        public static void SetNotificationOn()
        {
            PlayerPrefsEx.SetBool("NotificationOn", true);
            PlayerPrefs.Save();
        }

        public static void SetNotificationOff()
        {
            PlayerPrefsEx.SetBool("NotificationOn", false);
            PlayerPrefs.Save();
        }

        public static bool IsNotificationOn()
        {
            return PlayerPrefsEx.GetBool("NotificationOn", true);
        }

        //Language
        public static bool IsLanguageChanged()
        {
            // Only the presence of the key is checked, so any stored language counts as changed,
            // including English.
            return PlayerPrefs.HasKey("Language");
        }

        public static int GetLanguage()
        {
            // With no stored value, this returns the integer value of SystemLanguage.English.
            return PlayerPrefs.GetInt("Language", (int) SystemLanguage.English);
        }

        public static void SetLanguage(SystemLanguage language)
        {
            PlayerPrefs.SetInt("Language", (int) language);
            PlayerPrefs.Save();
        }

//Player
        public static int GetRankPoints()
        {
            // An example key before encryption is "RankPoints_3" when the current language Id is
            // 3. Switching language therefore reads a different total.
            var languageId = (int) LanguageManager.Instance.CurrentLanguage.Id;
            var key = Xifrat.Encrypt($"RankPoints_{languageId}");
            var value = PlayerPrefs.GetString(key, Xifrat.Encrypt(0));
            return Xifrat.Decrypt(value).ToInt();
        }

        public static void SetRankPoints(int rankPoints)
        {
            var languageId = (int) LanguageManager.Instance.CurrentLanguage.Id;
            var key = Xifrat.Encrypt($"RankPoints_{languageId}");
            PlayerPrefs.SetString(key, Xifrat.Encrypt(rankPoints));
            PlayerPrefs.Save();
        }

        public static int GetFuel()
        {
            var key = Xifrat.Encrypt("Fuel");
            var value = PlayerPrefs.GetString(key, Xifrat.Encrypt(0));
            return Xifrat.Decrypt(value).ToInt();
        }

        public static void SetFuel(int fuel)
        {
            var key = Xifrat.Encrypt("Fuel");
            PlayerPrefs.SetString(key, Xifrat.Encrypt(fuel));
            PlayerPrefs.Save();
        }

        public static bool IsChapterUnlocked(int id)
        {
            // This is true for every state except Locked, so it also holds for chapter 0 when
            // nothing is stored, because that chapter defaults to 0.
            return GetChapterState(id) != ChapterState.Locked;
        }

        public static bool IsChapterCompleted(int id)
        {
            // Level 9 is checked as the chapter's last level. The chapter counts as completed when
            // that level's stored state is 0 or higher, while the missing-key default of -2 gives
            // false.
            return GetLevelState(id, 9) >= 0;
        }

        public static ChapterState GetChapterState(int id)
        {
            var languageId = (int) LanguageManager.Instance.CurrentLanguage.Id;
            var key = Xifrat.Encrypt($"C{id}_{languageId}");
            // Chapter 0 defaults to 0, and every other chapter defaults to -1, so only the first
            // chapter has a non-negative state before anything is saved.
            var valueString = id == 0 ? Xifrat.Encrypt(0) : Xifrat.Encrypt(-1);
            var value = PlayerPrefs.GetString(key, valueString);
            return (ChapterState) Xifrat.Decrypt(value).ToInt();
        }

        public static void UnlockChapter(int id)
        {
            // The write happens only while the chapter reads as Locked, so an existing state is
            // never reset to 0 here.
            if (GetChapterState(id) == ChapterState.Locked)
            {
                var languageId = (int) LanguageManager.Instance.CurrentLanguage.Id;
                var key = Xifrat.Encrypt($"C{id}_{languageId}");
                var value = Xifrat.Encrypt(0);
                PlayerPrefs.SetString(key, value);
                PlayerPrefs.Save();
            }
        }

        public static LevelState GetLevelState(int chapterId, int levelId)
        {
            var languageId = (int) LanguageManager.Instance.CurrentLanguage.Id;
            var key = Xifrat.Encrypt($"C{chapterId}L{levelId}_{languageId}");
            // The unencrypted key has the form "C2L5_1" for chapter 2, level 5 and language 1. A
            // missing key yields -2 cast to LevelState.
            var value = PlayerPrefs.GetString(key, Xifrat.Encrypt(-2));
            return (LevelState) Xifrat.Decrypt(value).ToInt();
        }

        public static void SetLevelState(LevelState levelState, int chapterId, int levelId)
        {
            var languageId = (int) LanguageManager.Instance.CurrentLanguage.Id;
            var key = Xifrat.Encrypt($"C{chapterId}L{levelId}_{languageId}");
            var value = Xifrat.Encrypt((int) levelState);
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static int GetRewardsAdsWatchedInPeriod()
        {
            var key = Xifrat.Encrypt("RewardsAdsWatched");
            var value = PlayerPrefs.GetString(key, Xifrat.Encrypt(0));
            return Xifrat.Decrypt(value).ToInt();
        }

        public static void SetRewardsAdsWatchedInPeriod(int watchedRewardsAds)
        {
            var key = Xifrat.Encrypt("RewardsAdsWatched");
            PlayerPrefs.SetString(key, Xifrat.Encrypt(watchedRewardsAds));
            PlayerPrefs.Save();
        }

        public static int GetRewardAdAvailableAt()
        {
            var key = Xifrat.Encrypt("RewardAdAvailableAt");
            var value = PlayerPrefs.GetString(key, Xifrat.Encrypt(0));
            return Xifrat.Decrypt(value).ToInt();
        }

        public static void SetRewardAdAvailableAt(int timestamp)
        {
            var key = Xifrat.Encrypt("RewardAdAvailableAt");
            PlayerPrefs.SetString(key, Xifrat.Encrypt(timestamp));
            PlayerPrefs.Save();
        }
        
        public static int GetInterstitialAdAvailableAt()
        {
            var key = Xifrat.Encrypt("InterstitialAdAvailableAt");
            var value = PlayerPrefs.GetString(key, Xifrat.Encrypt(0));
            return Xifrat.Decrypt(value).ToInt();
        }

        public static void SetInterstitialAdAvailableAt(int timestamp)
        {
            var key = Xifrat.Encrypt("InterstitialAdAvailableAt");
            PlayerPrefs.SetString(key, Xifrat.Encrypt(timestamp));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns true if positions of level items in Level Selection scene were already generated
        /// </summary>
        /// <returns></returns>
        public static bool AreLevelPositionsGeneratedForChapter(int chapterId)
        {
            // Only level 0's key is tested, so this depends on position generation always writing
            // level 0.
            return PlayerPrefs.HasKey($"C{chapterId}L0POS");
        }

        public static int GetLevelPosition(int chapterId, int levelId)
        {
            // These keys are neither encrypted nor tied to a language. A missing key returns
            // PlayerPrefs' default of 0.
            return PlayerPrefs.GetInt($"C{chapterId}L{levelId}POS");
        }

        public static void SetLevelPosition(int chapterId, int levelId, int positionId)
        {
            // No Save is called here, so the value is written to disk on the next PlayerPrefs.Save
            // or when Unity saves on quit.
            PlayerPrefs.SetInt($"C{chapterId}L{levelId}POS", positionId);
        }

        public static string GetVehicleAnim()
        {
            var key = Xifrat.Encrypt("VehicleAnim");
            // With nothing stored, this decrypts the default and returns "Plane".
            var value = PlayerPrefs.GetString(key, Xifrat.Encrypt("Plane"));
            return Xifrat.Decrypt(value);
        }

        public static void SetVehicleAnim(string vehicleAnim)
        {
            var key = Xifrat.Encrypt("VehicleAnim");
            PlayerPrefs.SetString(key, Xifrat.Encrypt(vehicleAnim));
            PlayerPrefs.Save();
        }

        //DAILY BONUS
        public static int GetDailyBonusDay()
        {
            var key = Xifrat.Encrypt("DailyBonusDay");
            // The default is the encrypted string "0" rather than the integer 0, and it is parsed
            // with ToInt32.
            var value = PlayerPrefs.GetString(key, Xifrat.Encrypt("0"));
            return Xifrat.Decrypt(value).ToInt32();
        }

        public static void SetDailyBonusDay(int dailyBonusDay)
        {
            var key = Xifrat.Encrypt("DailyBonusDay");
            PlayerPrefs.SetString(key, Xifrat.Encrypt(dailyBonusDay));
            PlayerPrefs.Save();
        }

        public static int GetDailyBonusTime()
        {
            var key = Xifrat.Encrypt("DailyBonusTime");
            var value = PlayerPrefs.GetString(key, Xifrat.Encrypt("0"));
            return Xifrat.Decrypt(value).ToInt32();
        }

        public static void SetDailyBonusTime(int dailyBonusTime)
        {
            var key = Xifrat.Encrypt("DailyBonusTime");
            PlayerPrefs.SetString(key, Xifrat.Encrypt(dailyBonusTime));
            PlayerPrefs.Save();
        }

        public static bool ShowTutorial()
        {
            return PlayerPrefsEx.GetBool("Tutorial", true);
        }

        public static void SetTutorialToOff()
        {
            PlayerPrefsEx.SetBool("Tutorial", false);
            PlayerPrefs.Save();
        }

        public static bool IsAchievementEarned(int achievementId)
        {
            var key = Xifrat.Encrypt($"Achievement{achievementId}");
            return PlayerPrefs.GetString(key, Xifrat.Encrypt(0)) == Xifrat.Encrypt(1);
        }

        public static void EarnAchievement(int achievementId)
        {
            var key = Xifrat.Encrypt($"Achievement{achievementId}");
            PlayerPrefs.SetString(key, Xifrat.Encrypt(1));
            PlayerPrefs.Save();
        }

        public static string GetNickname()
        {
            // The key is encrypted but the nickname value is stored and returned as plain text,
            // and a missing key returns an empty string.
            return PlayerPrefs.GetString(Xifrat.Encrypt("RankingNickname"), string.Empty);
        }

        public static void SetNickname(string nickname)
        {
            PlayerPrefs.SetString(Xifrat.Encrypt("RankingNickname"), nickname);
            PlayerPrefs.Save();
        }
    }
}
