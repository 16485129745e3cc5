using Data;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers.Cells
{
    /// <summary>
    /// One leaderboard row, or the player's own cell: placement, name, score and avatar.
    /// </summary>
    public class LeaderboardCell : MonoBehaviour
    {
        public LeaderboardAssets Assets;
        public Text PlacementText;
        public Text NameText;
        public Text ScoreText;
        public Image AvatarImage;

        public void UpdateData(RankingProfile profile)
        {
            PlacementText.text = profile.Rank;
            NameText.text = profile.name;
            ScoreText.text = profile.Score.ToString();
            AvatarImage.sprite = Assets.AvatarSprites[profile.avatarId];
        }

        /// <summary>
        /// A list row fills itself from the leaderboard's row at its index.
        /// </summary>
        private void ScrollCellIndex(int index)
        {
            var row = GetComponentInParent<LeaderboardController>().Snapshot.PlayerLeaderboardData[index];
            UpdateData(new RankingProfile
            {
                name = row.PlayerName,
                avatarId = row.AvatarId,
                Rank = row.Placement.ToString(),
                Score = row.Score
            });
        }
    }
}
