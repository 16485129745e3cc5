using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// One dot per chapter page; the current page's dot is marked.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class PositionIndicator : MonoBehaviour
    {
        public Image[] Dots;
        public Sprite ActiveDotSprite;
        public Sprite InactiveDotSprite;

        public void ActivateIndicator(int index)
        {
            for (var i = 0; i < Dots.Length; ++i)
            {
                Dots[i].sprite = i == index ? ActiveDotSprite : InactiveDotSprite;
            }
        }
    }
}
