using ExUnity;
using Managers;
using Services;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers.Cells
{
    /// <summary>
    /// One achievement: its badge once earned, else the locked badge; its name and description.
    /// </summary>
    public class AchievementCell : MonoBehaviour
    {
        public Sprite LockedBadgeSprite;
        public Image BadgeImage;
        public Text NameText;
        public Text DescriptionText;

        private void ScrollCellIndex(int index)
        {
            var achievement = SingletonUnity<RankingService>.Instance.Achievements[index];

            BadgeImage.sprite = PrefsManager.IsAchievementEarned(index) ? achievement.BadgeSprite : LockedBadgeSprite;
            NameText.text = achievement.Name;
            DescriptionText.text = achievement.Description;
        }
    }
}
