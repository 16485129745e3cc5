/*
 * Holds static helpers for outside actions: checking whether an Android app is installed, opening
 * the social page or the store page, and sharing a screenshot. The installed-app check calls into
 * Java through the Unity player's current activity, so it works only in an Android build.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Others
{
    /// <summary>
    /// Класс для присуждения рейтинга
    /// </summary>
    public static class Utils
    {
        public static bool IsAppInstalled(string packageName)
        {
            // Each Java reference is held in a using block, so its native handle is released when
            // the method returns.
            using var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            using var packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject launchIntent = null;
            try
            {
                // The package manager returns null when the package has no launchable activity. A
                // thrown exception is logged and also leaves this null, so both cases give false.
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
            }
            catch (Exception e)
            {
                Debug.Log("exception" + e.Message);
            }

            using (launchIntent)
            {
                return launchIntent != null;
            }
        }

        public static bool IsFacebookInstalled()
        {
            return IsAppInstalled("com.facebook.katana");
        }

        public static void OpenFacebookPage()
        {
            const string url = "https://www.facebook.com/examplestudio/";
            var facebookAppUrl = $"fb://facewebmodal/f?href={url}";
            // The app deep link is used when the app is installed; otherwise the plain web address
            // opens in the browser.
            Application.OpenURL(IsFacebookInstalled() ? facebookAppUrl : url);
        }

        public static void OpenRatePage()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=word.travel.puzzle.game");
        }

        public static IEnumerator ShareCoroutine(Action completion = null)
        {
            // Capture happens at the end of the frame and writes the file asynchronously. On
            // mobile, a relative name is saved under persistentDataPath, which is the same path
            // built below.
            ScreenCapture.CaptureScreenshot("Share.png");
            var filePath = Path.Combine(Application.persistentDataPath, "Share.png");
            // This delay gives the screenshot time to be written before the file is shared.
            yield return new WaitForSeconds(.7f);
            NativeShare.ShareFile(filePath, "Word Travel", string.Empty, string.Empty);
            completion?.Invoke();
        }
    }
}
