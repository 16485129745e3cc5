/*
 * Shows one level's number and its rank icon, and sets an optional star animation from the state
 * stored for that level in the current chapter. UpdateData is the entry point, and it refreshes
 * both parts from the zero-based level id.
 */
using Data;
using ExUnity;
using UnityEngine;
using UnityEngine.UI;

namespace Panels
{
    /// <summary>
    /// Класс для панели уровня 
    /// </summary>
    public class LevelPanel : Panel
    {
        /// <summary>
        /// The code reads indexes 0 to 3 from Sprites, so the array must hold at least four
        /// sprites.
        /// </summary>
        public RankIcons RankIcons;
        public Image RankIconImage;
        public Text LevelText;
        public Animator StarAnimator;

        /// <summary>
        /// Обновить данные
        /// </summary>
        public void UpdateData(int id)
        {
            UpdateAnimatorAndRankImage(id);
            UpdateLevelText(id);
        }

        /// <summary>
        /// Обновить аниматор и обновить иконку ранга
        /// </summary>
        private void UpdateAnimatorAndRankImage(int id)
        {
            var levelState = SingletonUnity<Player>.Instance.GetLevelStateOfCurrentChapter(id);
            // Locked, NotPlayed and ZeroRank all show sprite 0. They differ only in the animator
            // state they play. A state not listed here leaves the sprite and animation unchanged.
            switch (levelState)
            {
                case LevelState.Locked:
                    RankIconImage.sprite = RankIcons.Sprites[0];
                    // StarAnimator may be left unassigned, so every Play call is guarded by a null
                    // check.
                    if (StarAnimator != null) StarAnimator.Play("Locked");
                    break;
                case LevelState.NotPlayed:
                    RankIconImage.sprite = RankIcons.Sprites[0];
                    if (StarAnimator != null) StarAnimator.Play("Current");
                    break;
                case LevelState.ZeroRank:
                    RankIconImage.sprite = RankIcons.Sprites[0];
                    if (StarAnimator != null) StarAnimator.Play("Passed");
                    break;
                case LevelState.OneRank:
                    RankIconImage.sprite = RankIcons.Sprites[1];
                    if (StarAnimator != null) StarAnimator.Play("Passed");
                    break;
                case LevelState.TwoRank:
                    RankIconImage.sprite = RankIcons.Sprites[2];
                    if (StarAnimator != null) StarAnimator.Play("Passed");
                    break;
                case LevelState.ThreeRank:
                    RankIconImage.sprite = RankIcons.Sprites[3];

                    if (StarAnimator != null)
                    {
                        StarAnimator.Play("Passed");
                    }

                    break;
            }
        }

        /// <summary>
        /// Обновить текст уровня
        /// </summary>
        private void UpdateLevelText(int id)
        {
            // The id is zero-based, so it is shifted to one-based first. Values under 10 get a
            // leading zero: id 0 shows "01", and id 9 shows "10".
            id += 1;
            var value = id.ToString();
            LevelText.text = id >= 10 ? value : "0" + value;
        }
    }
}
