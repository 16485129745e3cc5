/*
 * Prepares the level selection screen. On activation it fills the level list, hides every canvas
 * group, queues parsing of the word pools for the current language on the main-thread dispatcher,
 * sets the chapter name and art, and then fades the groups back in. Deactivation cleans up the
 * level list and stops the stars, and Escape returns to chapter selection.
 */
using System.Collections;
using Data;
using DG.Tweening;
using ExUnity;
using Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers.Scenes
{
    public class LevelSelectionController : BaseController
    {
        public Chapters Chapters;
        public Image BackgroundImage;
        public Image GroundImage;
        public Text ChapterNameText;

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

            GetComponentInChildren<LevelController>().Prepare();

            // A zero-duration fade sets alpha to 0 immediately, so the groups start hidden before
            // the fade-in coroutine runs.
            FadeOutAllCanvasGroups();

            // Parsing is queued rather than run inline; GameController later waits for
            // Words.Loaded before it uses the words.
            SingletonUnity<UnityMainThreadDispatcher>.Instance.Enqueue(() =>
            {
                SingletonUnity<Player>.Instance.Words.ParseWordsPoolsForCurrentLanguage();
            });

            UpdateLanguage();

            UpdateChapterControls();

            GetComponentInChildren<StarsManager>().Run();

            StartCoroutine(FadeInAllCanvasGroups());
        }

        public override void OnSceneDeactivate()
        {
            base.OnSceneDeactivate();

            GetComponentInChildren<LevelController>().CleanUp();

            GetComponentInChildren<StarsManager>().Stop();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape)) Back();
        }

        public void FadeOutAllCanvasGroups()
        {
            var canvasGroups = GetComponentsInChildren<CanvasGroup>();

            foreach (var canvasGroup in canvasGroups) canvasGroup.DOFade(0f, 0f);
        }

        /// <summary>
        /// Waits one frame and then for the end of the next rendered frame before fading every
        /// active canvas group to full opacity over 1.75 seconds.
        /// </summary>
        private IEnumerator FadeInAllCanvasGroups()
        {
            yield return null;

            yield return new WaitForEndOfFrame();

            var canvasGroups = GetComponentsInChildren<CanvasGroup>();

            foreach (var canvasGroup in canvasGroups) canvasGroup.DOFade(1f, 1.75f);
        }

        private void UpdateLanguage()
        {
            var player = SingletonUnity<Player>.Instance;
            var chapterName = Singleton<LanguageManager>.Instance
                .GetLocalizedValue("Chapter" + player.CurrentChapter + "Name");
            // Upper-casing uses invariant culture rules, so the result does not depend on the
            // device locale.
            ChapterNameText.text = chapterName.ToUpperInvariant();
        }

        private void UpdateChapterControls()
        {
            var playerData = SingletonUnity<Player>.Instance;
            var currentChapter = playerData.CurrentChapter;
            var chapter = Chapters.Data[currentChapter];
            BackgroundImage.sprite = chapter.BackgroundSprite;
            GroundImage.sprite = chapter.GroundSprite;
        }

        public void Back()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();

            SceneSwitcher.GoToChapterSelection(false);
        }
    }
}
