/*
 * Supplies the English UI strings. The constructor tags the language as SystemLanguage.English,
 * and Initialize registers each lookup key with its display text. It then adds ten chapter names
 * and seventeen achievement name and description pairs, sets IsInitialized and returns true.
 * Callers look strings up by key, and many keys here are the English text itself, so key and value
 * coincide. The Polish class registers the same key set.
 */
using ExUnity;
using UnityEngine;

namespace Languages
{
    public class EnglishLanguage : Language
    {
        public EnglishLanguage()
        {
            // Words compares the current language Id against Polish only, so this class pairs with
            // the English word list.
            Id = SystemLanguage.English;
        }

        public override bool Initialize()
        {
            // The first argument is the lookup key and the second the text shown; editing a key
            // breaks every lookup that uses it, while editing the value only changes the display.
            AddLocalizedValue("ACHIEVEMENTS", "ACHIEVEMENTS");
            AddLocalizedValue("CHAPTERS", "CHAPTERS");
            AddLocalizedValue("Chapter Clear!", "Chapter Clear!");
            // {0} is a format placeholder for the chapter number, and the Polish value keeps it
            // too.
            AddLocalizedValue("CHAPTER {0}", "CHAPTER {0}");
            AddLocalizedValue("CONGRATS!", "CONGRATS!");
            AddLocalizedValue("RateUs", "Rate Us");
            AddLocalizedValue("Continue", "Continue");
            AddLocalizedValue("ComingSoon", "Coming Soon!");
            AddLocalizedValue("CREATE PROFILE", "CREATE PROFILE");
            AddLocalizedValue("CreateProfileFailed", "Create profile failed");
            AddLocalizedValue("DailyBonusText", "Get your free fuel!");
            AddLocalizedValue("DailyBonusTitle", "Daily Bonus!");
            AddLocalizedValue("Day", "Day");
            AddLocalizedValue("GREAT JOB!", "GREAT JOB!");
            AddLocalizedValue("Language", "Language");
            AddLocalizedValue("Later", "Later");
            AddLocalizedValue("LEADERBOARD", "LEADERBOARD");
            // Same placeholder pattern, filled with the level number.
            AddLocalizedValue("Level {0}", "Level {0}");
            AddLocalizedValue("LEVEL COMPLETE!", "LEVEL COMPLETE!");
            AddLocalizedValue("Music", "Music");
            AddLocalizedValue("NewChapter", "NEW CHAPTER");
            AddLocalizedValue("Nickname", "Nickname");
            AddLocalizedValue("NicknameBanned", "Nickname contains banned word");
            AddLocalizedValue("NicknameTaken", "Nickname already taken");
            AddLocalizedValue("NicknameTooLong", "Nickname is too long");
            AddLocalizedValue("NicknameTooShort", "Nickname is too short");
            AddLocalizedValue("NicknameChars", "Nickname can only contains alphanumeric characters");
            AddLocalizedValue("Notification", "Notification");
            AddLocalizedValue("Off", "Off");
            AddLocalizedValue("On", "On");
            AddLocalizedValue("PAUSE", "PAUSE");
            AddLocalizedValue("Play", "Play");
            // The embedded newline splits the pause message over two lines.
            AddLocalizedValue("PauseInfo", "If you leave, you will \nlose your progress.");
            AddLocalizedValue("RateDialogTitle", "ENJOYING WORD TRAVEL?");
            AddLocalizedValue("Rate!", "Rate!");
            // The value embeds a rich-text color tag around the amount, so it needs to be shown in
            // text that renders markup.
            AddLocalizedValue("RateGame", "WRITE REVIEW AND GET EXTRA <color=red>16</color> FUELS");
            AddLocalizedValue("Resume", "Resume");
            AddLocalizedValue("SETTINGS", "SETTINGS");
            AddLocalizedValue("Share & Continue", "Share & Continue");
            AddLocalizedValue("SHOP", "SHOP");
            AddLocalizedValue("Sound", "Sound");
            AddLocalizedValue("Start", "Start");
            AddLocalizedValue("Thanks!", "Thanks!");
            AddLocalizedValue("Tutorial", "Tutorial");
            // Tutorial steps are numbered from 1, unlike the zero-based chapter and achievement
            // keys.
            AddLocalizedValue("TutorialStep1", "Make a correct word");
            AddLocalizedValue("TutorialStep2", "The faster you answer, the more stars you get");
            AddLocalizedValue("TutorialStep3", "Use hints to show the letter");
            AddLocalizedValue("TutorialStep4", "Use shuffle to mix the letters");
            AddLocalizedValue("WATCH", "WATCH");
            // This value breaks the line with a carriage return and newline, putting the badge
            // name on a line of its own.
            AddLocalizedValue("You earned the {0} Badge", "You earned the\r\n{0} Badge");

            // Chapter and achievement strings are added before IsInitialized is set, so the flag
            // turns true only once every key exists.
            AddChapters();
            AddAchievements();

            IsInitialized = true;

            // Returns true on every call, since nothing above reports failure.
            return IsInitialized;
        }

        private void AddChapters()
        {
            // Keys run from Chapter0Name to Chapter9Name, zero-based, matching the ten chapters
            // Initiator assigns positions to.
            AddLocalizedValue("Chapter0Name", "Mayan");
            AddLocalizedValue("Chapter1Name", "Asian Temples");
            AddLocalizedValue("Chapter2Name", "Egyptian Pyramids");
            AddLocalizedValue("Chapter3Name", "Prehistoric");
            AddLocalizedValue("Chapter4Name", "Temple of gods");
            AddLocalizedValue("Chapter5Name", "Pirates of the Sea");
            AddLocalizedValue("Chapter6Name", "Enchanted Forest");
            AddLocalizedValue("Chapter7Name", "North Pole");
            AddLocalizedValue("Chapter8Name", "Floating Castle");
            AddLocalizedValue("Chapter9Name", "Space");
        }

        private void AddAchievements()
        {
            // Achievements 0 to 16 each get a Name and a Desc key, and the second line of each
            // description states the goal. Rank goals and chapter goals are interleaved, and
            // chapters in the text count from 1 while the keys count from 0.
            AddLocalizedValue("Achievement0Name", "ENTHUSIAST");
            AddLocalizedValue("Achievement0Desc", "Enthusiast badge\nEarn rank 15");
            AddLocalizedValue("Achievement1Name", "MAYAN");
            AddLocalizedValue("Achievement1Desc", "Mayan badge\nComplete chapter 1");
            AddLocalizedValue("Achievement2Name", "STUDENT");
            AddLocalizedValue("Achievement2Desc", "Student badge\nEarn rank 45");
            AddLocalizedValue("Achievement3Name", "ASIAN");
            AddLocalizedValue("Achievement3Desc", "Asian badge\nComplete chapter 2");
            AddLocalizedValue("Achievement4Name", "HOT AIR BALLOON");
            AddLocalizedValue("Achievement4Desc", "Hot air balloon badge\nEarn rank 75");
            AddLocalizedValue("Achievement5Name", "EGYPTIAN");
            AddLocalizedValue("Achievement5Desc", "Egyptian badge\nComplete chapter 3");
            AddLocalizedValue("Achievement6Name", "SEAPLANE");
            AddLocalizedValue("Achievement6Desc", "Seaplane badge\nEarn rank 105");
            AddLocalizedValue("Achievement7Name", "PREHISTORIC");
            AddLocalizedValue("Achievement7Desc", "Prehistoric badge\nComplete chapter 4");
            AddLocalizedValue("Achievement8Name", "TEMPLE OF GODS");
            AddLocalizedValue("Achievement8Desc", "Temple of gods badge\nComplete chapter 5");
            AddLocalizedValue("Achievement9Name", "HELICOPTER");
            AddLocalizedValue("Achievement9Desc", "Helicopter badge\nEarn rank 165");
            AddLocalizedValue("Achievement10Name", "PIRATES");
            AddLocalizedValue("Achievement10Desc", "Pirates badge\nComplete chapter 6");
            AddLocalizedValue("Achievement11Name", "ENCHANTED FOREST");
            AddLocalizedValue("Achievement11Desc", "Enchanted forest badge\nComplete chapter 7");
            AddLocalizedValue("Achievement12Name", "BLIMP");
            AddLocalizedValue("Achievement12Desc", "Blimp badge\nEarn rank 225");
            AddLocalizedValue("Achievement13Name", "NORTH POLE");
            AddLocalizedValue("Achievement13Desc", "North Pole badge \nComplete chapter 8");
            AddLocalizedValue("Achievement14Name", "SPACE ROCKET");
            AddLocalizedValue("Achievement14Desc", "Space rocket badge\nEarn rank 255");
            AddLocalizedValue("Achievement15Name", "FLOATING CASTLE");
            AddLocalizedValue("Achievement15Desc", "Floating Castle badge\nComplete chapter 9");
            AddLocalizedValue("Achievement16Name", "SPACE");
            AddLocalizedValue("Achievement16Desc", "Space badge\nComplete chapter 10");
        }
    }
}
