/*
 * Runs a chapter-picking screen in which horizontal swipes cycle the player's current chapter,
 * wrapping at both ends. On activation it hides the UI at once, fades in the sky and ground
 * layers, and then fades in the remaining elements. Each chapter change slides a second set of
 * background, clouds and ground images in from the side while the first set slides out. The first
 * set is then snapped back to the centre with the new sprites, and the second set is hidden. Play
 * fades the controls, lifts the moon and clouds, drops the ground and switches scene;
 * ResetPositions undoes these moves on the next activation.
 */
using System.Collections;
using DG.Tweening;
using ExUnity;
using Lean.Touch;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Controllers.Scenes
{
	public class ChapterSelectionController : BaseController
	{
		/// <summary>
		/// Reads world x, which UpdateChaptersControls sets to 0 at rest; any offset beyond 0.05
		/// blocks swipes, Unlock and Play.
		/// </summary>
		private bool IsSliding => Mathf.Abs(BackgroundImage.transform.position.x) > 0.05f;

		/// <summary>
		/// Play moves the ground down by 488 local units before leaving; while its world y is off
		/// by more than 0.05, swipes are ignored.
		/// </summary>
		private bool IsGroundMoving => Mathf.Abs(GroundImage.transform.position.y) > 0.05f;

		private void Start()
		{
			// Captured once, before Play can ever move the ground, so ResetPositions always has a
			// position to restore.
			_originalGroundPosition = GroundImage.transform.position;
		}

		public override void OnSceneActivate()
		{
			base.OnSceneActivate();
			// Instant fades so that FadeInChapter starts every element from zero alpha.
			FadeOutAllNow();
			// Paired with the removal in OnSceneDeactivate, so repeated activations do not stack
			// handlers on this static event.
			LeanTouch.OnFingerSwipe += OnFingerSwipe;

			var admob = ExUnity.SingletonUnity<Ads.Admob.AdmobController>.Instance;
			if (admob.IsReadyBanner()) admob.ShowBanner();

			// Lets Play work again after a previous Play left the scene.
			_isLeaving = false;
			// Must run before the fade-in so the moon, clouds and ground are back where they were
			// before Play moved them.
			ResetPositions();
			UpdateChaptersControls();
			StartCoroutine(FadeInChapter());
		}

		public override void OnSceneDeactivate()
		{
			base.OnSceneDeactivate();
			LeanTouch.OnFingerSwipe -= OnFingerSwipe;

			ExUnity.SingletonUnity<Ads.Admob.AdmobController>.Instance.HideBanner();
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape)) Back();
		}

		private void FadeOutAllNow()
		{
			BackgroundImage.DOFade(0f, 0f);

			// Without the includeInactive argument, only active objects are found, so images
			// inactive at this moment keep their alpha.
			var images = GetComponentsInChildren<Image>();
			foreach (var image in images)
			{
				//Ignore in-game images
				if (image.CompareTag("Finish")) continue;

				image.DOFade(0f, 0f);
			}

			var texts = GetComponentsInChildren<Text>();
			foreach (var text in texts)
			{
				//Ignore in-game texts
				if (text.CompareTag("Finish")) continue;

				text.DOFade(0f, 0f);
			}
		}

		private IEnumerator FadeInChapter()
		{
			// Places these tweens one frame after FadeOutAllNow queued its zero-duration fades.
			yield return null;

			var moonTweener = MoonImage.DOFade(1f, 0.5f);
			// Reaches 0.05 in 0.025 s, then starts meteors and stars and fades to 1 over 0.475 s,
			// so the whole fade takes 0.5 s like the other layers.
			var backgroundTweener = BackgroundImage.DOFade(0.05f, 0.025f).OnComplete(() =>
			{
				GetComponentInChildren<Managers.MeteorsManager>().Run();
				GetComponentInChildren<Managers.StarsManager>().Run();
				BackgroundImage.DOFade(1f, 0.475f);
			});
			var cloudsTweener = CloudsImage.DOFade(1f, 0.5f);
			var groundTweener = GroundImage.DOFade(1f, 0.5f);
			// Joined tweens run in parallel; FadeInRest fires when the 0.5 s fades end. The nested
			// background fade is not part of the sequence.
			DOTween.Sequence().Join(moonTweener).Join(backgroundTweener).Join(cloudsTweener).Join(groundTweener).OnComplete(FadeInRest);
		}

		public void FadeInRest()
		{
			// Each element fades to 0.4 in 0.325 s. It then pulses to scale 1.085 and back over
			// about 0.433 s while fading to full alpha in another 0.325 s.
			var images = GetComponentsInChildren<Image>();
			foreach (var image in images)
			{
				// FadeOutAllNow hid Star and Chapter images, but they are not faded back here.
				if (image.CompareTag("Star") || image.CompareTag("Chapter") || image.CompareTag("Finish")) continue;

				image.DOFade(0.4f, 0.325f).OnComplete(() =>
				{
					image.transform.DOScale(1.085f, 0.21666665f).OnComplete(() =>
					{
						image.transform.DOScale(1f, 0.21666665f);
					});
					image.DOFade(1f, 0.325f);
				});
			}

			var texts = GetComponentsInChildren<Text>();
			foreach (var text in texts)
			{
				// "Finish" texts keep their alpha, as in FadeOutAllNow.
				if (text.CompareTag("Finish")) continue;

				text.DOFade(0.4f, 0.325f).OnComplete(() =>
				{
					text.transform.DOScale(1.085f, 0.21666665f).OnComplete(() => { text.transform.DOScale(1f, 0.21666665f); });
					text.DOFade(1f, 0.325f);
				});
			}

			// Canvas groups have no tag filter, and FadeOutAllNow never zeroes them, so each one
			// starts from its current alpha. This includes 0 for groups that Play faded out.
			var canvasGroups = GetComponentsInChildren<CanvasGroup>();
			foreach (var canvasGroup in canvasGroups)
			{
				canvasGroup.DOFade(0.4f, 0.325f).OnComplete(() =>
				{
					canvasGroup.transform.DOScale(1.085f, 0.21666665f).OnComplete(() =>
					{
						canvasGroup.transform.DOScale(1f, 0.21666665f);
					});
					canvasGroup.DOFade(1f, 0.325f);
				});
			}
		}

		private void OnFingerSwipe(LeanFinger finger)
		{
			// The swipe event is global, so swipes made while another scene is active are dropped.
			if (SceneManager.GetActiveScene() != gameObject.scene) return;
			if (IsSliding || IsGroundMoving) return;

			var swipe = finger.SwipeScreenDelta;
			// The horizontal part must dominate: a delta of (-120, 40) gives -120 < -40, so it
			// moves to the next chapter. A delta of (50, 50) matches neither case.
			if (swipe.x < -Mathf.Abs(swipe.y))
				NextChapter();
			else if (swipe.x > Mathf.Abs(swipe.y)) PreviousChapter();
		}

		public void NextChapter()
		{
			var player = ExUnity.SingletonUnity<Data.Player>.Instance;
			// With 5 chapters, index 4 wraps to 0.
			if (player.CurrentChapter + 1 > Chapters.Data.Count - 1)
				player.CurrentChapter = 0;
			else
				player.CurrentChapter++;
			ExUnity.SingletonUnity<Managers.AudioManager>.Instance.PlaySwipe();
			SlideChaptersControls(true);
		}

		private void PreviousChapter()
		{
			var player = ExUnity.SingletonUnity<Data.Player>.Instance;
			// With 5 chapters, index 0 wraps to 4.
			if (player.CurrentChapter - 1 < 0)
				player.CurrentChapter = Chapters.Data.Count - 1;
			else
				player.CurrentChapter--;
			ExUnity.SingletonUnity<Managers.AudioManager>.Instance.PlaySwipe();
			SlideChaptersControls(false);
		}

		private void SlideChaptersControls(bool next)
		{
			// Restarted by UpdateChaptersControls once the slide ends.
			GetComponentInChildren<Managers.MeteorsManager>().Stop();
			GetComponentInChildren<Managers.StarsManager>().Stop();

			var player = ExUnity.SingletonUnity<Data.Player>.Instance;
			// The caller has already changed CurrentChapter, so this is the incoming chapter.
			var nextChapter = Chapters.Data[player.CurrentChapter];
			BackgroundImage2.sprite = nextChapter.BackgroundSprite;
			GroundImage2.sprite = nextChapter.GroundSprite;

			BackgroundImage2.gameObject.SetActive(true);
			// A chapter without a ground sprite slides in its background only.
			CloudsImage2.gameObject.SetActive(GroundImage2.sprite != null);
			GroundImage2.gameObject.SetActive(GroundImage2.sprite != null);

			var screenWidth = (float)Screen.width;
			// On a screen 1080 pixels wide, moving next places the new set at x = 1080 and sends
			// the old set to x = -1080.
			var leavingPositionX = next ? -screenWidth : screenWidth;
			var incomingPositionX = next ? screenWidth : -screenWidth;
			var placeIncomingBackground = BackgroundImage2.transform.DOMoveX(incomingPositionX, 0f);
			var placeIncomingClouds = CloudsImage2.transform.DOMoveX(incomingPositionX, 0f);
			var placeIncomingGround = GroundImage2.transform.DOMoveX(incomingPositionX, 0f);
			// The zero-duration placement completes before the 0.3 s slide is built, so the
			// incoming images start off-screen.
			DOTween.Sequence().Join(placeIncomingBackground).Join(placeIncomingClouds).Join(placeIncomingGround).OnComplete(() =>
			{
				var moveOutBackground = BackgroundImage.transform.DOMoveX(leavingPositionX, 0.3f);
				var moveOutClouds = CloudsImage.transform.DOMoveX(leavingPositionX, 0.3f);
				var moveOutGround = GroundImage.transform.DOMoveX(leavingPositionX, 0.3f);


				var moveInBackground = BackgroundImage2.transform.DOMoveX(0f, 0.3f);
				var moveInClouds = CloudsImage2.transform.DOMoveX(0f, 0.3f);
				var moveInGround = GroundImage2.transform.DOMoveX(0f, 0.3f);
				// Once both sets have moved, UpdateChaptersControls swaps the new sprites onto the
				// centred primary set and hides the secondary one.
				DOTween.Sequence().Join(moveOutBackground).Join(moveOutClouds).Join(moveOutGround).Join(moveInBackground).Join(moveInClouds).Join(moveInGround).OnComplete(UpdateChaptersControls);
			});
		}

		private void UpdateChaptersControls()
		{
			var player = ExUnity.SingletonUnity<Data.Player>.Instance;
			// The sprite and visibility changes wait for the ground's zero-duration move to
			// complete, so they land after the snap back to centre.
			BackgroundImage.transform.DOMoveX(0f, 0f);
			CloudsImage.transform.DOMoveX(0f, 0f);
			GroundImage.transform.DOMoveX(0f, 0f).OnComplete(() =>
			{
				var chapter = Chapters.Data[player.CurrentChapter];
				UpdateBackgroundAndGround(chapter);
				UpdateChapterTexts();
				MoonImage.gameObject.SetActive(true);
				CloudsImage.gameObject.SetActive(true);
				GroundImage.gameObject.SetActive(true);
				ChapterText.gameObject.SetActive(true);
				ChapterNameText.gameObject.SetActive(true);
				RankCompletionPanel.gameObject.SetActive(true);
				NewChapterText.gameObject.SetActive(false);
				ComingSoonText.gameObject.SetActive(false);
				// A missing ground sprite marks a chapter that only shows the new-chapter and
				// coming-soon texts, with neither the start button nor the lock.
				if (GroundImage.sprite == null)
				{
					MoonImage.gameObject.SetActive(false);
					CloudsImage.gameObject.SetActive(false);
					GroundImage.gameObject.SetActive(false);
					ChapterText.gameObject.SetActive(false);
					ChapterNameText.gameObject.SetActive(false);
					RankCompletionPanel.gameObject.SetActive(false);

					StartButtonText.transform.parent.gameObject.SetActive(false);
					LockBlackout.gameObject.SetActive(false);

					NewChapterText.gameObject.SetActive(true);
					ComingSoonText.gameObject.SetActive(true);
				}
				else
				{
					// A locked chapter shows its unlock cost and the blackout in place of the
					// start button.
					if (Managers.PrefsManager.IsChapterUnlocked(player.CurrentChapter))
					{
						StartButtonText.transform.parent.gameObject.SetActive(true);
						LockBlackout.gameObject.SetActive(false);
					}
					else
					{
						UnlockButtonText.text = chapter.RankPointsToUnlock.ToString();
						StartButtonText.transform.parent.gameObject.SetActive(false);
						LockBlackout.gameObject.SetActive(true);
					}
				}

				BackgroundImage2.gameObject.SetActive(false);
				CloudsImage2.gameObject.SetActive(false);
				GroundImage2.gameObject.SetActive(false);
			});
			// These run at once, not in the callback; on activation, FadeInChapter calls Run again
			// about a frame and 0.025 s later.
			GetComponentInChildren<Managers.MeteorsManager>().Run();
			GetComponentInChildren<Managers.StarsManager>().Run();

			PositionIndicator.ActivateIndicator(player.CurrentChapter);
		}

		private void UpdateBackgroundAndGround(Data.Chapter chapter)
		{
			BackgroundImage.sprite = chapter.BackgroundSprite;
			GroundImage.sprite = chapter.GroundSprite;
		}

		private void UpdateChapterTexts()
		{
			var player = ExUnity.SingletonUnity<Data.Player>.Instance;
			var languageManager = ExUnity.Singleton<LanguageManager>.Instance;

			// The template is localized and filled with a 1-based number, so index 0 is shown as
			// chapter 1.
			ChapterText.text = string.Format(languageManager.GetLocalizedValue("CHAPTER {0}"), player.CurrentChapter + 1);
			// The key uses the 0-based index, for example Chapter0Name.
			ChapterNameText.text = languageManager.GetLocalizedValue($"Chapter{player.CurrentChapter}Name");
			// Points are shown against a fixed total of 30.
			PointsText.text = string.Format("{0}/30", player.CalculateGainedPointsOfChapter(player.CurrentChapter));
		}

		public void Back()
		{
			ExUnity.SingletonUnity<Managers.AudioManager>.Instance.PlayTap();
			SceneSwitcher.GoToHome();
		}

		public void Unlock()
		{
			if (IsSliding) return;

			ExUnity.SingletonUnity<Managers.AudioManager>.Instance.PlayTap();
			var player = ExUnity.SingletonUnity<Data.Player>.Instance;
			// With too few rank points, the tap sound plays but nothing else happens.
			if (player.RankPoints < Chapters.Data[player.CurrentChapter].RankPointsToUnlock) return;

			Managers.PrefsManager.UnlockChapter(player.CurrentChapter);
			// The refresh hides the blackout and shows the start button.
			UpdateChaptersControls();
		}

		public void Play()
		{
			// The Start button stays tappable while the scene fades and moves out, so a second
			// tap is ignored until the scene is shown again.
			if (IsSliding || _isLeaving) return;
			_isLeaving = true;

			ExUnity.SingletonUnity<Managers.AudioManager>.Instance.PlayTap();

			// The level-selection controller's canvas groups are faded here before the scene
			// switch.
			var levelSelectionController = ExUnity.Helpers.FindObjectOfType<LevelSelectionController>();
			levelSelectionController.FadeOutAllCanvasGroups();

			var chapterTextFader = ChapterText.DOFade(0f, 0.2f);
			var chapterNameTextFader = ChapterNameText.DOFade(0f, 0.2f);
			var rankCompletionPanelFader = RankCompletionPanel.DOFade(0f, 0.2f);
			var imageFader = StartButtonText.GetComponentInParent<Image>().DOFade(0f, 0.2f);
			var startButtonTextFader = StartButtonText.DOFade(0f, 0.2f);
			var positionIndicatorFader = PositionIndicator.GetComponent<CanvasGroup>().DOFade(0f, 0.2f);
			DOTween.Sequence().Join(chapterTextFader).Join(chapterNameTextFader).Join(rankCompletionPanelFader).Join(imageFader).Join(startButtonTextFader).Join(positionIndicatorFader).OnComplete(() =>
			{
				ExUnity.SingletonUnity<Ads.Admob.AdmobController>.Instance.HideBanner();

				// Saved so that ResetPositions can move the moon and clouds back on the next
				// activation.
				_originalMoonPosition = MoonImage.transform.position;
				_originalCloudsPosition = CloudsImage.transform.position;
				var moonMover = MoonImage.transform.DOLocalMoveY(MoonImage.transform.localPosition.y + 50f, 0.7f, false);
				var cloudsMover = CloudsImage.transform.DOLocalMoveY(CloudsImage.transform.localPosition.y + 97f, 0.7f, false);
				// Over 0.7 s the moon rises 50, the clouds rise 97 and the ground drops 488 local
				// units; the scene switches when all three finish.
				var groundMover = GroundImage.transform.DOLocalMoveY(GroundImage.transform.localPosition.y - 488f, 0.7f, false);
				DOTween.Sequence().Join(moonMover).Join(cloudsMover).Join(groundMover).OnComplete(SceneSwitcher.GoToLevelSelection);
			});
		}

		public void ResetPositions()
		{
			// Vector3.zero means Play has not stored a position yet, so these layers are left
			// where they are.
			if (_originalMoonPosition != Vector3.zero) MoonImage.transform.position = _originalMoonPosition;
			if (_originalCloudsPosition != Vector3.zero) CloudsImage.transform.position = _originalCloudsPosition;
			GroundImage.transform.position = _originalGroundPosition;
		}

		private Vector3 _originalGroundPosition;
		private Vector3 _originalMoonPosition = Vector3.zero;
		private Vector3 _originalCloudsPosition = Vector3.zero;
		/// <summary>
		/// Set by Play and cleared by OnSceneActivate.
		/// </summary>
		private bool _isLeaving;
		/// <summary>
		/// Data is indexed by CurrentChapter, and its Count sets the wrap bounds in NextChapter and
		/// PreviousChapter.
		/// </summary>
		public Chapters Chapters;

		public Image BackgroundImage;
		/// <summary>
		/// The second image set is shown only while a slide runs.
		/// </summary>
		public Image BackgroundImage2;
		public Image CloudsImage;
		public Image CloudsImage2;
		public Image GroundImage;
		public Image GroundImage2;
		public Image MoonImage;
		/// <summary>
		/// Covers a locked chapter.
		/// </summary>
		public Image LockBlackout;

		public Text ChapterText;
		public Text ChapterNameText;
		public Text PointsText;
		public Text UnlockButtonText;
		public Text StartButtonText;
		public Text NewChapterText;
		public Text ComingSoonText;
		public CanvasGroup RankCompletionPanel;
		public PositionIndicator PositionIndicator;
	}
}
