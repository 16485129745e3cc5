/*
 * Runs the startup steps in Awake, in a fixed order. It registers English and Polish and picks the
 * current language, initialises DOTween, and creates an AudioManager from a prefab if the scene
 * has none. It then gives every chapter without stored positions a random position per level, and
 * saves PlayerPrefs once at the end.
 */
using ExUnity;
using UnityEngine;
using Managers;

public class Initiator : SingletonUnity<Initiator>
{
    public override void Awake()
    {
        base.Awake();

        Debug.Log("Start of Initiator");

        InitLanguage();

        InitDoTween();

        CheckForAudioManager();

        GenerateRandomPositionsForLevels();

        Debug.Log("End of Initiator");
    }

    private static void InitLanguage()
    {
        Debug.Log("Init language manager");

        const SystemLanguage defaultLanguageId = SystemLanguage.English;

        var languageManager = Singleton<LanguageManager>.Instance;
        languageManager.DefaultLanguage = defaultLanguageId;
        // Both languages are registered before a current language is set.
        languageManager.AddLanguage<Languages.EnglishLanguage>();
        languageManager.AddLanguage<Languages.PolishLanguage>();

        // A language the player saved takes precedence; otherwise the device language is used.
        var initialLanguage = PrefsManager.IsLanguageChanged()
            ? (SystemLanguage) PrefsManager.GetLanguage()
            : LanguageManager.SystemLanguage;

        var languageChanged = languageManager.SetCurrentLanguage(initialLanguage, true, true);

        if (languageChanged)
        {
            return;
        }

        // A failure is only logged, and startup carries on.
        Debug.LogError("Init language manager failed");
    }

    private static void InitDoTween()
    {
        Debug.Log("Init DoTween");
        DG.Tweening.DOTween.Init();
    }

    private static void CheckForAudioManager()
    {
        var audioManager = FindObjectOfType<AudioManager>();

        if (audioManager != null)
        {
            return;
        }

        // Loaded by path from a Resources folder only when no AudioManager is found, so one
        // already in the scene is reused.
        var audioManagerPrefab = Resources.Load("Prefabs/AudioManager");
        Instantiate(audioManagerPrefab);
    }

    private static void GenerateRandomPositionsForLevels()
    {
        Debug.Log("Generate positions for levels");

        // A chapter whose positions are already generated is skipped; the ones after it still
        // get theirs, and the save below runs.
        for (var chapterId = 0; chapterId < 10; ++chapterId)
        {
            // already generated
            if (PrefsManager.AreLevelPositionsGeneratedForChapter(chapterId))
            {
                continue;
            }

            var previousPosition = -1;

            var isLeft = Random.Range(0f, 1f) <= 0.5f;

            for (var levelId = 0; levelId < 10; ++levelId)
            {
                int randomPosition;

                do
                {
                    // Integer Random.Range excludes its maximum, so the left side gives 2 to 5 and
                    // the right side 6 to 9.
                    randomPosition = isLeft ? Random.Range(2, 6) : Random.Range(6, 10);
                } while (randomPosition == previousPosition);

                // The side is drawn again for each level, independent of the previous one.
                isLeft = Random.Range(0f, 1f) <= 0.5f;

                previousPosition = randomPosition;

                PrefsManager.SetLevelPosition(chapterId, levelId, randomPosition);
            }
        }

        PlayerPrefs.Save();
    }
}
