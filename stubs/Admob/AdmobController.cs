// Stand-in for the AdMob plug-in and its controller: no ads are fetched; a banner shows or hides, an
// interstitial shows, and a rewarded video is always ready and watched to the end. Each is reported to the host.
using System;
using ExUnity;
using UnityEngine;

namespace Ads.Admob
{
    public class AdmobController : SingletonUnity<AdmobController>
    {
        public bool IsBannerShown { get; private set; }

        public bool IsReadyBanner() => true;

        public void ShowBanner()
        {
            if (!IsBannerShown) Engine.Report("banner shown");
            IsBannerShown = true;
        }

        public void HideBanner()
        {
            if (IsBannerShown) Engine.Report("banner hidden");
            IsBannerShown = false;
        }

        public void ShowInterstitial() => Engine.Report("interstitial ad shown");

        public bool IsReadyRewardedVideo() => true;

        public void ShowRewardedVideo(Action<bool> onClosed)
        {
            Engine.Report("rewarded video watched");
            onClosed(true);
        }
    }
}
