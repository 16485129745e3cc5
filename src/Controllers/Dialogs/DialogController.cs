/*
 * Base for pop-up dialogs. Awake slides the Background panel up from below the screen with a small
 * bounce, and Start plays the pop-up sound. Close disables the buttons, plays a tap and slides the
 * panel off the top before destroying the dialog. Subclasses override these methods and call the
 * base versions to keep those steps.
 */
using Ads.Admob;
using DG.Tweening;
using ExUnity;
using Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Controllers.Dialogs
{
    public abstract class DialogController : MonoBehaviour
    {
        private RectTransform BackgroundRectTransform
        {
            // Looked up on every access: the first Image in the children, then its child named
            // "Background".
            get => GetComponentInChildren<Image>().transform.Find("Background") as RectTransform;
        }

        protected virtual void Awake()
        {
            DoOpeningAnimation();
        }

        protected virtual void Start()
        {
            SingletonUnity<AudioManager>.Instance.PlayPopUp();
        }

        protected void UpdateLocalization()
        {
            // Without includeInactive, only active texts are returned.
            var localizedTexts = GetComponentsInChildren<LocalizedText>();
            foreach (var localizedText in localizedTexts)
            {
                localizedText.UpdateLocalization();
            }
        }

        private void DoOpeningAnimation()
        {
            // The panel is parked one screen height below before the tweens run.
            BackgroundRectTransform.localPosition = new Vector3(
                BackgroundRectTransform.localPosition.x,
                -Screen.height,
                BackgroundRectTransform.localPosition.z);

            // The zero-length tween only chains the rest through OnComplete.
            BackgroundRectTransform.DOMoveY(-Screen.height, 0.0f)
                .OnComplete(() =>
                {
                    // The overshoot is 1/90 of the screen height. At 1800 px the panel rises to
                    // 920 in 0.4 s, dips to about 886.7 in 0.2 s, then settles at 900 in 0.2 s.
                    var bouncePart = Screen.height / 90.0f;
                    BackgroundRectTransform.DOMoveY(Screen.height / 2.0f + bouncePart, 0.4f)
                        .OnComplete(() =>
                        {
                            BackgroundRectTransform
                                .DOMoveY(Screen.height / 2.0f - bouncePart / 1.5f, 0.2f)
                                .OnComplete(() => BackgroundRectTransform.DOMoveY(Screen.height / 2.0f, 0.2f));
                        });
                });
        }

        private void DoClosingAnimation(TweenCallback completion)
        {
            // Moves the panel to the top edge in 0.25 s, then runs the callback.
            BackgroundRectTransform.DOMoveY(Screen.height, 0.25f).OnComplete(completion);
        }

        /// <summary>
        /// The object is destroyed only after the closing tween completes. Subclasses run their own
        /// logic around this call. Its buttons take no more taps meanwhile, so nothing runs twice.
        /// </summary>
        public virtual void Close()
        {
            foreach (var button in GetComponentsInChildren<Button>())
            {
                button.interactable = false;
            }

            SingletonUnity<AudioManager>.Instance.PlayTap();
            DoClosingAnimation(() => { Destroy(gameObject); });
        }
    }
}
