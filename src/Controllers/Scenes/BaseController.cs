using ExUnity;
using UnityEngine;

namespace Controllers.Scenes
{
    /// <summary>
    /// Root controller of a scene; LoadingController calls it when its scene is switched to and away from.
    /// </summary>
    public abstract class BaseController : MonoBehaviour
    {
        public virtual void OnSceneActivate()
        {
            UpdateLocalization();
        }

        public virtual void OnSceneDeactivate()
        {
        }

        /// <summary>
        /// Refreshes the scene's localized labels in the current language.
        /// </summary>
        public void UpdateLocalization()
        {
            foreach (var localizedText in GetComponentsInChildren<LocalizedText>())
            {
                localizedText.UpdateLocalization();
            }
        }
    }
}
