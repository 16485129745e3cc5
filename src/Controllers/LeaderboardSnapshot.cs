/*
 * Serializable pair of leaderboard entries and the player's own ranking profile, stored together
 * as one snapshot.
 */
using System;
using System.Collections.Generic;
using Controllers.Dialogs;
using Data;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers
{
    [Serializable]
    public class LeaderboardSnapshot
    {
        public List<PlayerLeaderboardData> PlayerLeaderboardData;

        public RankingProfile PlayerProfile;
    }
}
