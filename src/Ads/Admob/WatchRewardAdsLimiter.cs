/*
 * Counts watched rewarded ads in saved prefs, and each fifth one stores a Unix time one hour ahead
 * when ads are next available. Because that time is saved rather than held in memory, Start can
 * resume the countdown after a restart. A coroutine reads the saved time every second and reports
 * the seconds left through TimerUpdate until it reaches zero.
 */
using System;
using System.Collections;
using ExUnity;
using Managers;
using UnityEngine;

namespace Ads.Admob
{
    /// <summary>
    /// Limits the rewarded ads: after a period's last ad the next one is available an hour later.
    /// </summary>
    public class WatchRewardAdsLimiter : MonoBehaviour
    {
        private const int AdsInPeriod = 5;
        private const int WaitingTime = 3600;

        /// <summary>
        /// Called every second while waiting, with the seconds left, down to 0.
        /// </summary>
        public Action<int> TimerUpdate;

        public static int GetRemainingTime()
        {
            // Clamped at zero once the saved time has passed: available at 1000 with now at 1300
            // gives 0, not -300.
            return Math.Max(0, PrefsManager.GetRewardAdAvailableAt() - DateTime.UtcNow.ToUnixTimestamp());
        }

        private void Start()
        {
            StartTimer();
        }

        public void AdWatched()
        {
            var watched = PrefsManager.GetRewardsAdsWatchedInPeriod() + 1;
            // With four already watched, this ad makes five, so the wait begins and the count
            // starts again at 0.
            if (watched >= AdsInPeriod)
            {
                PrefsManager.SetRewardAdAvailableAt(DateTime.UtcNow.ToUnixTimestamp() + WaitingTime);
                watched = 0;
            }

            PrefsManager.SetRewardsAdsWatchedInPeriod(watched);

            StartTimer();
        }

        private void StartTimer()
        {
            var remainingTime = GetRemainingTime();
            // With no wait pending, as after ads one to four, no countdown starts and TimerUpdate
            // is not called.
            if (remainingTime < 1) return;

            // Stopping first keeps a single countdown running when AdWatched restarts the timer.
            StopAllCoroutines();
            StartCoroutine(Countdown());
            // The first report comes at once; the coroutine's reports follow one second apart.
            TimerUpdate?.Invoke(remainingTime);
        }

        private IEnumerator Countdown()
        {
            int remainingTime;
            // The do-while loop sends the final 0 before it stops.
            do
            {
                yield return new WaitForSeconds(1f);

                remainingTime = GetRemainingTime();
                TimerUpdate?.Invoke(remainingTime);
            } while (remainingTime > 0);
        }
    }
}
