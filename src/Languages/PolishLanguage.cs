/*
 * Registers the Polish UI strings under the same keys as the English class, so a lookup resolves
 * in either language. The constructor tags it SystemLanguage.Polish, the one Id that Words maps to
 * its Polish word list. Initialize adds the general strings, then ten chapter names and seventeen
 * achievement name and description pairs, sets IsInitialized and returns true. Keys stay in
 * English while values carry Polish characters.
 */
using ExUnity;
using UnityEngine;

namespace Languages
{
    public class PolishLanguage : Language
    {
        public PolishLanguage()
        {
            // Selecting this language also makes Words load PolishWords on its next reparse.
            Id = SystemLanguage.Polish;
        }

        public override bool Initialize()
        {
            // Only the second argument is translated; the key must match the English class exactly
            // for the lookup to find it.
            AddLocalizedValue("ACHIEVEMENTS", "OSIĄGNIĘCIA");
            AddLocalizedValue("CHAPTERS", "ROZDZIAŁY");
            AddLocalizedValue("Chapter Clear!", "Rozdział Ukończony!");
            // The {0} placeholder is kept so the same formatting call fills in the chapter number.
            AddLocalizedValue("CHAPTER {0}", "ROZDZIAŁ {0}");
            AddLocalizedValue("CONGRATS!", "GRATULACJE!");
            AddLocalizedValue("RateUs", "Oceń nas");
            AddLocalizedValue("Continue", "Kontynuuj");
            AddLocalizedValue("ComingSoon", "Już wkrótce!");
            AddLocalizedValue("CREATE PROFILE", "UTWÓRZ PROFIL");
            AddLocalizedValue("CreateProfileFailed", "Tworzenie profilu nie powiodło się");
            AddLocalizedValue("DailyBonusText", "Odbierz swoje darmowe paliwo!");
            AddLocalizedValue("DailyBonusTitle", "Dzienny bonus!");
            AddLocalizedValue("Day", "Dzień");
            AddLocalizedValue("GREAT JOB!", "DOBRA ROBOTA!");
            AddLocalizedValue("Language", "Język");
            AddLocalizedValue("Later", "Później");
            AddLocalizedValue("LEADERBOARD", "RANKING");
            // Keeps the placeholder for the level number as well.
            AddLocalizedValue("Level {0}", "Poziom {0}");
            AddLocalizedValue("LEVEL COMPLETE!", "POZIOM UKOŃCZONY!");
            AddLocalizedValue("Music", "Muzyka");
            AddLocalizedValue("NewChapter", "NOWY ROZDZIAŁ");
            AddLocalizedValue("Nickname", "Nazwa Gracza");
            AddLocalizedValue("NicknameBanned", "Nazwa gracza zawiera zakazane słowo");
            AddLocalizedValue("NicknameTaken", "Nazwa gracza jest już w użyciu");
            AddLocalizedValue("NicknameTooLong", "Nazwa gracza jest za długa");
            AddLocalizedValue("NicknameTooShort", "Nazwa gracza jest za krótka");
            AddLocalizedValue("NicknameChars", "Nazwa gracza może zawierać tylko znaki alfanumeryczne");
            AddLocalizedValue("Notification", "Notyfikacje");
            AddLocalizedValue("Off", "Wył.");
            AddLocalizedValue("On", "Wł.");
            AddLocalizedValue("PAUSE", "PAUZA");
            // The embedded newline splits the pause message as in English.
            AddLocalizedValue("PauseInfo", "Jeśli wyjdziesz, to \nutracisz postęp.");
            AddLocalizedValue("Play", "Graj");
            AddLocalizedValue("RateDialogTitle", "PODOBA SIĘ WORD TRAVEL?");
            AddLocalizedValue("Rate!", "Oceń!");
            // The rich-text color tag around the amount is carried over unchanged.
            AddLocalizedValue("RateGame", "NAPISZ OPINIE O GRZE A OTRZYMASZ <color=red>16</color> SZTUK PALIWA");
            AddLocalizedValue("Resume", "Wznów");
            AddLocalizedValue("SETTINGS", "USTAWIENIA");
            AddLocalizedValue("Share & Continue", "Udostępnij & Kontynuuj");
            AddLocalizedValue("SHOP", "SKLEP");
            AddLocalizedValue("Sound", "Dźwięk");
            AddLocalizedValue("Start", "Start");
            AddLocalizedValue("Thanks!", "Dziękuję!");
            AddLocalizedValue("Tutorial", "Tutorial");
            AddLocalizedValue("TutorialStep1", "Ułóż poprawne słowo");
            AddLocalizedValue("TutorialStep2", "Im szybciej odpowiesz tym więcej gwiazdek");
            AddLocalizedValue("TutorialStep3", "Użyj podpowiedzi, by pokazać literę");
            AddLocalizedValue("TutorialStep4", "Użyj wymieszania, by wymieszać litery");
            AddLocalizedValue("WATCH", "OGLĄDAJ");
            // The value uses a carriage return and newline before the badge name, and {0} moves to
            // the end to fit Polish word order.
            AddLocalizedValue("You earned the {0} Badge", "Właśnie zdobyłeś/aś\r\nodznakę {0}");

            // Chapter and achievement strings are added before the flag is set, as in the English
            // class.
            AddChapters();
            AddAchievements();

            IsInitialized = true;

            // Returns true on every call, since nothing above reports failure.
            return IsInitialized;
        }

        private void AddChapters()
        {
            // Chapter keys are zero-based, Chapter0Name to Chapter9Name, the same ten as in
            // English.
            AddLocalizedValue("Chapter0Name", "Majowie");
            AddLocalizedValue("Chapter1Name", "Azja");
            AddLocalizedValue("Chapter2Name", "Piramidy");
            AddLocalizedValue("Chapter3Name", "Prehistoria");
            AddLocalizedValue("Chapter4Name", "Świątynia Bogów");
            AddLocalizedValue("Chapter5Name", "Piraci");
            AddLocalizedValue("Chapter6Name", "Magiczny Las");
            AddLocalizedValue("Chapter7Name", "Biegun Północny");
            AddLocalizedValue("Chapter8Name", "Latający Zamek");
            AddLocalizedValue("Chapter9Name", "Kosmos");
        }

        private void AddAchievements()
        {
            // The same seventeen achievement keys as in English. The descriptions put the numeric
            // goal before the word, and the rank and chapter numbers match the English ones.
            AddLocalizedValue("Achievement0Name", "PODRÓŻNICY");
            AddLocalizedValue("Achievement0Desc", "Odznaka podróżników\nUzyskaj 15 rangę");
            AddLocalizedValue("Achievement1Name", "MAJOWIE");
            AddLocalizedValue("Achievement1Desc", "Odznaka Majów\nUkończ 1 rozdział");
            AddLocalizedValue("Achievement2Name", "STUDENT");
            AddLocalizedValue("Achievement2Desc", "Studencka odznaka\nUzyskaj 45 rangę");
            AddLocalizedValue("Achievement3Name", "AZJA");
            AddLocalizedValue("Achievement3Desc", "Odznaka Azji\nUkończ 2 rozdział");
            AddLocalizedValue("Achievement4Name", "POWIETRZNY BALON");
            AddLocalizedValue("Achievement4Desc", "Odznaka balonowa\nUzyskaj 75 rangę");
            AddLocalizedValue("Achievement5Name", "PIRAMIDY");
            AddLocalizedValue("Achievement5Desc", "Piramidowa odznaka\nUkończ 3 rozdział");
            AddLocalizedValue("Achievement6Name", "HYDROPLAN");
            AddLocalizedValue("Achievement6Desc", "Odznaka hydroplanu\nUzyskaj 105 rangę");
            AddLocalizedValue("Achievement7Name", "PREHISTORIA");
            AddLocalizedValue("Achievement7Desc", "Odznaka prehistorii\nUkończ 4 rozdział");
            AddLocalizedValue("Achievement8Name", "ŚWIĄTYNIA BOGÓW");
            AddLocalizedValue("Achievement8Desc", "Odznaka bogów\nUkończ 5 rozdział");
            AddLocalizedValue("Achievement9Name", "HELIKOTPER");
            AddLocalizedValue("Achievement9Desc", "Odznaka helikoptera\nUzyskaj 165 rangę");
            AddLocalizedValue("Achievement10Name", "PIRATES");
            AddLocalizedValue("Achievement10Desc", "Piracka odznaka\nUkończ 6 rozdział");
            AddLocalizedValue("Achievement11Name", "MAGICZNY LAS");
            AddLocalizedValue("Achievement11Desc", "Odznaka lasu\nUkończ 7 rozdział");
            AddLocalizedValue("Achievement12Name", "STEROWIEC");
            AddLocalizedValue("Achievement12Desc", "Odznaka sterowca\nUzyskaj 225 rangę");
            AddLocalizedValue("Achievement13Name", "BIEGUN PÓŁNOCNY");
            AddLocalizedValue("Achievement13Desc", "Zimowa odznaka\nUkończ 8 rozdział");
            AddLocalizedValue("Achievement14Name", "KOSMICZNA RAKIETA");
            AddLocalizedValue("Achievement14Desc", "Rakietowa odznaka\nUzyskaj 255 rangę");
            AddLocalizedValue("Achievement15Name", "LATAJĄCY ZAMEK");
            AddLocalizedValue("Achievement15Desc", "Odznaka zamku\nUkończ 9 rozdział");
            AddLocalizedValue("Achievement16Name", "KOSMOS");
            AddLocalizedValue("Achievement16Desc", "Kosmiczna odznaka\nUkończ 10 rozdział");
        }
    }
}
