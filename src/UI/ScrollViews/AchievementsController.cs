/*
 * Sizes the achievements scroll list to the service's achievement count and refills it, so each
 * AchievementCell fills itself by index.
 */
using ExUnity;
using Services;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ScrollViews
{
    /// <summary>
    /// Achievements tab: one cell per achievement.
    /// </summary>
    public class AchievementsController : MonoBehaviour
    {
        public LoopVerticalScrollRect AchievementsScrollRect;

        public void OnSceneActivate()
        {
            AchievementsScrollRect.totalCount = SingletonUnity<RankingService>.Instance.Achievements.Count;
            AchievementsScrollRect.RefillCells();
        }
    }
}
