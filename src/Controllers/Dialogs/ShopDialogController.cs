/*
 * Shop dialog for fuel, bought through the Purchaser or earned by watching a rewarded ad. The
 * WatchRewardAdsLimiter on the same object limits the ads. The dialog pauses the level timer while
 * open and resumes it on close. Update mirrors the purchase state with a spinning loading overlay,
 * and Close is refused while a purchase is processing. The limiter's timer callback drives the
 * watch button's countdown text and enabled state.
 */
using System;
using Ads.Admob;
using Data;
using DG.Tweening;
using ExUnity;
using Managers;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Controllers.Dialogs
{
    [RequireComponent(typeof(WatchRewardAdsLimiter))]
    public class ShopDialogController : DialogController
    {
        public Text WatchButtonText;

        public Image LoadingImage;

        protected override void Awake()
        {
            base.Awake();

            var admobController = SingletonUnity<AdmobController>.Instance;
            if (admobController.IsReadyBanner())
            {
                admobController.ShowBanner();
            }

            LoadingImage.transform.parent.gameObject.SetActive(false);

            GetComponent<WatchRewardAdsLimiter>().TimerUpdate = OnLimiterTimerUpdate;

            // There is no null check, so the scene must contain a TimerBar; Close resumes it.
            Helpers.FindObjectOfType<TimerBar>().Stop();
        }

        protected override void Start()
        {
            base.Start();

            // Fills the watch button at once instead of waiting for the limiter's first callback.
            OnLimiterTimerUpdate(WatchRewardAdsLimiter.GetRemainingTime());
        }

        private void Update()
        {
            if (SingletonUnity<Purchaser>.Instance.IsProcessing)
            {
                LoadingImage.transform.parent.gameObject.SetActive(true);
                // Update runs every frame, so this test starts the spin once instead of stacking
                // tweens. A loop count of -1 repeats a full turn every 0.85 s.
                if (DOTween.IsTweening(LoadingImage.transform))
                {
                    return;
                }

                LoadingImage.transform.DORotate(new Vector3(0, 0, -360), 0.85f, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear)
                    .SetLoops(-1);
            }
            else
            {
                LoadingImage.transform.parent.gameObject.SetActive(false);
                if (!DOTween.IsTweening(LoadingImage.transform))
                {
                    return;
                }

                // Stops the spin once processing ends.
                LoadingImage.transform.DOKill();
            }
        }

        public override void Close()
        {
            // Keeps the dialog open while a purchase is in progress.
            if (SingletonUnity<Purchaser>.Instance.IsProcessing)
            {
                return;
            }

            base.Close();

            Helpers.FindObjectOfType<TimerBar>().Resume();

            if (SceneManager.GetActiveScene().name != "Home")
            {
                SingletonUnity<AdmobController>.Instance.HideBanner();
            }
        }

        public void WatchAds()
        {
            SingletonUnity<AdmobController>.Instance.ShowRewardedVideo(watched =>
            {
                if (!watched)
                {
                    return;
                }

                // A completed video gives two fuel; an unfinished one gives nothing.
                SingletonUnity<Player>.Instance.Fuel += 2;
                GetComponent<WatchRewardAdsLimiter>().AdWatched();
            });
        }

        public void Buy(int productIndex)
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();
            // Product ids are "afuel" plus the index, so 3 gives "afuel3".
            SingletonUnity<Purchaser>.Instance.BuyProductId($"afuel{productIndex}");
        }

        private void OnLimiterTimerUpdate(int remainingTime)
        {
            // Queued to the main-thread dispatcher, so Unity objects are touched only there,
            // whatever thread the callback comes from.
            SingletonUnity<UnityMainThreadDispatcher>.Instance.Enqueue(() =>
            {
                var button = WatchButtonText.transform.parent.GetComponent<Button>();
                if (remainingTime < 1)
                {
                    WatchButtonText.GetComponent<LocalizedText>().UpdateLocalization();
                    button.interactable = true;
                }
                else
                {
                    var timeSpan = TimeSpan.FromSeconds(remainingTime);
                    // 3725 s shows as 01:02:05; 125 s, under an hour, shows as 02:05.
                    WatchButtonText.text = timeSpan.ToString(timeSpan.Hours > 0 ? @"hh\:mm\:ss" : @"mm\:ss");
                    button.interactable = false;
                }

                // The button is hidden whenever no rewarded video is ready, whatever the
                // countdown.
                button.gameObject.SetActive(
                    SingletonUnity<AdmobController>.Instance.IsReadyRewardedVideo());
            });
        }
    }
}
