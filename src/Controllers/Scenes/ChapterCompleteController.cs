/*
 * On activation, plays the chapter-completed sound and shows the current chapter's banner and its
 * upper-cased localized name. Continue, from the button or Escape, returns to chapter selection
 * and keeps the current chapter.
 */
using Data;
using ExUnity;
using Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers.Scenes
{
    /// <summary>
    /// Shown after the last level of a completed chapter: the chapter's banner and name.
    /// </summary>
    public class ChapterCompleteController : BaseController
    {
        public Chapters Chapters;
        public Image BannerImage;
        public Text ChapterNameText;

        public override void OnSceneActivate()
        {
            base.OnSceneActivate();

            SingletonUnity<AudioManager>.Instance.PlayChapterCompleted();

            var player = SingletonUnity<Player>.Instance;
            // Chapters.Data is indexed by CurrentChapter directly, and the name key follows the
            // same number: chapter 2 reads "Chapter2Name".
            BannerImage.sprite = Chapters.Data[player.CurrentChapter].BannerSprite;
            ChapterNameText.text = Singleton<LanguageManager>.Instance
                .GetLocalizedValue("Chapter" + player.CurrentChapter + "Name").ToUpperInvariant();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape)) Continue();
        }

        public void Continue()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();

            // Passing false keeps CurrentChapter rather than moving it to the last unlocked
            // chapter.
            SceneSwitcher.GoToChapterSelection(false);
        }
    }
}
