/*
 * Runs the word-guessing screen. When the scene activates, it sets the chapter art and texts,
 * hooks touch input and waits for the player's words to finish loading before it starts a level. A
 * level is a list of word pools walked by a stored enumerator. NextWord advances it and, once the
 * list is exhausted, either ends the tutorial or runs the completion sequence, which records the
 * result and opens one dialog. While tutorial step overlays remain, finger-up events page through
 * them and Shuffle and Hint do nothing. VacantCharTilesController and CharTilesController hold the
 * answer slots and letter tiles, and Hint moves letters between them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ads.Admob;
using Data;
using DG.Tweening;
using ExUnity;
using Lean.Touch;
using Managers;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

namespace Controllers.Scenes
{
    public sealed class GameController : BaseController
    {
        public Chapters Chapters;
        public TimerBar TimerBar;
        public VacantCharTilesController VacantCharTilesController;
        public CharTilesController CharTilesController;
        public Image BackgroundImage;
        public Image GroundImage;
        public Text ChapterNameText;
        public Text LevelNumText;
        public AnswerIndicator AnswerIndicator;

        private List<WordsPool> _wordsPools;
        /// <summary>
        /// List&lt;T&gt;.Enumerator is a struct, so it is kept in a mutable field and advanced in
        /// place by NextWord; a local copy would not move this field, and CurrentWordsPool reads
        /// whatever item the field currently points at.
        /// </summary>
        private List<WordsPool>.Enumerator _wordsPoolEnumerator;
        public WordsPool CurrentWordsPool => _wordsPoolEnumerator.Current;
        /// <summary>
        /// Index into TutorialSteps of the overlay currently shown; only OnFingerUp advances it.
        /// </summary>
        private int _currentTutorialStep;
        public List<CanvasGroup> TutorialSteps;

        /// <summary>
        /// Music of the chapter selected on the player; for example, CurrentChapter 2 reads
        /// Chapters.Data[2].
        /// </summary>
        public AudioClip ChapterMusicClip
        {
            get
            {
                var playerData = SingletonUnity<Player>.Instance;
                return Chapters.Data[playerData.CurrentChapter].MusicClip;
            }
        }

        public override void OnSceneActivate()
        {
            base.OnSceneActivate();

            AnswerIndicator.gameObject.SetActive(false);

            // With the tutorial pref on, the overlays are kept but hidden until RestartLevel shows
            // the current one. Otherwise they are destroyed and the list emptied, and the rest of
            // the class treats an empty list as "not in tutorial".
            if (PrefsManager.ShowTutorial())
                foreach (var step in TutorialSteps)
                    step.gameObject.SetActive(false);
            else
            {
                foreach (var step in TutorialSteps)
                    Destroy(step.gameObject);

                TutorialSteps.Clear();
            }

            UpdateLanguage();

            UpdateChapterControls();

            GetComponentInChildren<StarsManager>().Run();

            // Paired with the removal in OnSceneDeactivate so the handler is not added twice
            // across activations.
            LeanTouch.OnFingerUp += OnFingerUp;
            
            // Level setup is deferred until the words are loaded, because SetupWordPool reads
            // them.
            StartCoroutine(WaitForWords());
        }

        public override void OnSceneDeactivate()
        {
            base.OnSceneDeactivate();

            LeanTouch.OnFingerUp -= OnFingerUp;

            GetComponentInChildren<StarsManager>().Stop();
        }

        public void UpdateLanguage()
        {
            var player = SingletonUnity<Player>.Instance;
            var loc = Singleton<LanguageManager>.Instance;
            // The key is built from the chapter number; for example, chapter 3 reads
            // "Chapter3Name".
            ChapterNameText.text = loc.GetLocalizedValue("Chapter" + player.CurrentChapter + "Name").ToUpperInvariant();

            // Levels are shown 1-based: CurrentLevel 0 formats the localized "Level {0}" with 1.
            LevelNumText.text = TutorialSteps.Count > 0
                ? loc.GetLocalizedValue("Tutorial")
                : string.Format(loc.GetLocalizedValue("Level {0}"), player.CurrentLevel + 1);
        }

        private void UpdateChapterControls()
        {
            var playerData = SingletonUnity<Player>.Instance;
            var currentChapter = playerData.CurrentChapter;
            BackgroundImage.sprite = Chapters.Data[currentChapter].BackgroundSprite;
            GroundImage.sprite = Chapters.Data[currentChapter].GroundSprite;
        }

        /// <summary>
        /// Polls once per frame and always yields at least one frame, even when the words are
        /// already loaded, then starts the level.
        /// </summary>
        private IEnumerator WaitForWords()
        {
            do
            {
                yield return null;
            } while (!SingletonUnity<Player>.Instance.Words.Loaded);

            RestartLevel();
        }

        /// <summary>
        /// Restarts the current level.
        /// </summary>
        public void RestartLevel()
        {
            TimerBar.Restart();

            // In the tutorial, the timer is restarted and then stopped at once, and the overlay
            // for the current step is shown.
            if (TutorialSteps.Count > 0)
            {
                TimerBar.Stop();
                TutorialSteps[_currentTutorialStep].gameObject.SetActive(true);
            }

            SetupWordPool();
        }

        private void SetupWordPool()
        {
            var player = SingletonUnity<Player>.Instance;
            // The pool source depends on whether tutorial overlays remain, not on the stored pref.
            _wordsPools = TutorialSteps.Count > 0
                ? player.GetTutorialWordsPool()
                : player.GetWordsPoolsForCurrentLevel();

            _wordsPoolEnumerator = _wordsPools.GetEnumerator();

            NextWord();
        }

        /// <summary>
        /// Loads the next word to guess.
        /// </summary>
        public void NextWord()
        {
            // At the end of the pool list, if the tutorial pref is set, it is turned off, the
            // level label is refreshed and the level restarts, so no completion is recorded;
            // otherwise the level completion sequence runs.
            if (!_wordsPoolEnumerator.MoveNext())
            {
                if (PrefsManager.ShowTutorial())
                {
                    PrefsManager.SetTutorialToOff();

                    UpdateLanguage();

                    RestartLevel();

                    return;
                }

                StartCoroutine(LevelCompleted());

                return;
            }

            var wordPool = CurrentWordsPool;

            // Creates one empty slot per character of the pool, then the letter tiles for the same
            // pool.
            VacantCharTilesController.PrepareVacants(wordPool.Chars.Length);
            CharTilesController.PrepareWordPool(wordPool);
        }

        private IEnumerator LevelCompleted()
        {
            var player = SingletonUnity<Player>.Instance;
            TimerBar.Stop();

            // Waits one frame after stopping the timer before reading the level state from it.
            yield return null;

            var levelState = TimerBar.GetLevelState();

            player.LevelCompleted(levelState);

            Helpers.FindObjectOfType<LevelController>().Prepare();

            // A result above -1 is an achievement index, and its dialog then replaces all others
            // for this completion.
            var earnedAchievementIndex =
                SingletonUnity<Services.RankingService>.Instance.CheckForEarningAchievement();

            if (earnedAchievementIndex > -1)
            {
                var controller = Dialogs.AchievementUnlockedDialogController.Create(this);

                controller.Prepare(earnedAchievementIndex);

                Instantiate(controller);

                yield break;
            }

            // The rate dialog appears only if the player has not rated, the current chapter and
            // level are listed in Appearing, and it has not already been shown there. The showing
            // is recorded first, so it happens once per level.
            if (!PrefsManager.IsRated() &&
                Dialogs.RateDialogController.Appearing.Any(x =>
                    x.Item1 == player.CurrentChapter && x.Item2 == player.CurrentLevel) &&
                !PrefsManager.HasBeenRateDialogShowOn(player.CurrentChapter, player.CurrentLevel))
            {
                PrefsManager.RateDialogShowedOn(player.CurrentChapter, player.CurrentLevel);

                var controller = Dialogs.RateDialogController.Create(this);

                Instantiate(controller);

                yield break;
            }

            // Fallback when neither the achievement dialog nor the rate dialog was shown.
            var levelCompleteDialog = Dialogs.LevelCompleteDialogController.Create(this);

            Instantiate(levelCompleteDialog);
        }

        /// <summary>
        /// Shuffles the char tiles.
        /// </summary>
        public void Shuffle()
        {
            if (TutorialSteps.Count > 0) return;

            SingletonUnity<AudioManager>.Instance.PlayTap();

            // Shuffle receives all accepted answers of the current pool.
            CharTilesController.Shuffle(CurrentWordsPool.Answers);
        }

        /// <summary>
        /// Displays a correct character in the guessing area.
        /// </summary>
        public void Hint()
        {
            if (TutorialSteps.Count > 0) return;

            var player = SingletonUnity<Player>.Instance;
            // A hint costs 2 fuel. With less, the player hears a cue and gets the shop dialog
            // instead, and nothing is charged.
            if (player.Fuel < 2)
            {
                SingletonUnity<AudioManager>.Instance.PlayNotSufficientHint();

                Instantiate(Resources.Load("Prefabs/ShopDialog"));

                return;
            }
            player.Fuel -= 2;

            // Only the first accepted answer guides hints.
            var answer = CurrentWordsPool.Answers[0];

            // The first pass returns every wrongly placed letter to the tile pool and empties its
            // slot; empty slots hold default(char) and are skipped. For answer "CAT" with slots C,
            // O and empty, the O is removed and shown again.
            for (var i = 0; i < answer.Length; ++i)
            {
                var answerChar = answer[i];

                if (VacantCharTilesController.IsCharAtIndexCorrect(i, answerChar)) continue;

                var charAtIndex = VacantCharTilesController.GetCharAtIndex(i);

                if (charAtIndex == default(char)) continue;

                VacantCharTilesController.SetCharAtIndex(i, default(char));
                CharTilesController.ShowChar(charAtIndex);
            }

            // The second pass fills only the first slot that is not yet correct and hides that
            // letter's tile; in the "CAT" case, slot 1 gets A. Each SetCharAtIndex re-checks the
            // answer, so placing the final letter can complete the word.
            for (var i = 0; i < answer.Length; ++i)
            {
                var answerChar = answer[i];

                if (VacantCharTilesController.IsCharAtIndexCorrect(i, answerChar)) continue;

                CharTilesController.HideChar(answerChar);
                VacantCharTilesController.SetCharAtIndex(i, answerChar);

                break;
            }

            SingletonUnity<AudioManager>.Instance.PlayHint();
        }

        private void OnFingerUp(LeanFinger finger)
        {
            // Taps are ignored outside the tutorial.
            if (TutorialSteps.Count == 0) return;

            TutorialSteps[_currentTutorialStep].gameObject.SetActive(false);

            // Tapping past the last step destroys all overlays and empties the list, which ends
            // tutorial mode for Shuffle, Hint and later restarts.
            if (_currentTutorialStep == TutorialSteps.Count - 1)
            {
                foreach (var step in TutorialSteps)
                    Destroy(step.gameObject);

                TutorialSteps.Clear();

                return;
            }

            _currentTutorialStep++;
            TutorialSteps[_currentTutorialStep].gameObject.SetActive(true);
        }
    }
}
