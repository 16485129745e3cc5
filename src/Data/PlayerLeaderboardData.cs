/*
 * Leaderboard row built from an App42 Game.Score: the constructor copies the user name and score
 * value and stores the given placement and avatar id beside them.
 */
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine;

namespace Data
{
    [System.Serializable]
    public class PlayerLeaderboardData
    {
        public PlayerLeaderboardData(int placement, Game.Score score, int avatarId)
        {
            Placement = placement;
            PlayerName = score.GetUserName();
            Score = score.GetValue();
            AvatarId = avatarId;
        }

        public int Placement { get; set; }
        public string PlayerName { get; set; }
        public double Score { get; set; }
        public int AvatarId { get; set; }
    }
}
