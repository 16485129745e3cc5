/*
 * Shows the top 50 scores of the current language's board in a recycling scroll list, and the
 * player's own cell in RankingController. On enable it waits a frame. Without a profile it opens
 * the profile creation dialog. With one, it chains up to three server calls: the top rankers, then
 * every profile document to find avatars by name, then the player's own ranking if the player is
 * outside the top rows. Each call that fails falls back to empty lists or an empty placement, so
 * the view still fills. CallBack adapts the SDK's callback interface to two delegates and is
 * reused by RankingService.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.storage;
using Controllers.Dialogs;
using Controllers.Scenes;
using Data;
using ExUnity;
using Services;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers
{
    /// <summary>
    /// Art of the ranking: the avatars a profile can choose from.
    /// </summary>
    public class LeaderboardAssets : ScriptableObject
    {
        public Sprite[] AvatarSprites;
    }

    /// <summary>
    /// Leaderboard tab: the top scores of the current language's board, and the player's own placement.
    /// </summary>
    public class LeaderboardController : MonoBehaviour
    {
        /// <summary>
        /// This is the number requested; a board with fewer scores yields fewer rows.
        /// </summary>
        private const int TopScoresCount = 50;

        public LeaderboardAssets Assets;

        public LoopVerticalScrollRect ScoresScrollRect;

        /// <summary>
        /// Replaced as a whole in ShowScores before RefillCells, because each LeaderboardCell reads
        /// its row from here by index.
        /// </summary>
        public LeaderboardSnapshot Snapshot { get; private set; }

        /// <summary>
        /// Waits a frame, so a tab hidden again on scene activation does nothing.
        /// </summary>
        private void OnEnable()
        {
            StartCoroutine(Open());
        }

        private IEnumerator Open()
        {
            yield return null;

            if (SingletonUnity<RankingService>.Instance.Profile == null)
            {
                Instantiate(RankingProfileCreationDialogController.Create(this));
                yield break;
            }

            RefreshScores();
        }

        public void RefreshScores()
        {
            var rankingService = SingletonUnity<RankingService>.Instance;
            App42API.BuildScoreBoardService().GetTopNRankers(rankingService.BoardName, TopScoresCount,
                new CallBack(response => FindAvatars(((Game) response).GetScoreList()), exception =>
                {
                    Debug.Log(exception.Message);
                    // A failed request, such as one for a board with no scores yet, empties the
                    // list; with a profile, the player's own ranking is still requested, because
                    // no row matches.
                    ShowScores(new List<Game.Score>(), new List<RankingProfile>());
                }));
        }

        private void FindAvatars(IList<Game.Score> scores)
        {
            App42API.BuildStorageService().FindAllDocuments(RankingService.DatabaseName,
                RankingService.ProfilesCollectionName,
                new CallBack(response => ShowScores(scores, ((Storage) response).GetJsonDocList()
                        .Select(document => JsonUtility.FromJson<RankingProfile>(document.GetJsonDoc())).ToList()),
                    exception => ShowScores(scores, new List<RankingProfile>())));
        }

        private void ShowScores(IList<Game.Score> scores, List<RankingProfile> profiles)
        {
            var playerProfile = SingletonUnity<RankingService>.Instance.Profile;
            // Placement is the 1-based position in the server's order, so index 0 gives placement
            // 1. The avatar is matched by name, and a score without a matching profile gets avatar
            // 0.
            var rows = scores.Select((score, index) => new PlayerLeaderboardData(index + 1, score,
                profiles.FirstOrDefault(p => p.name == score.GetUserName())?.avatarId ?? 0)).ToList();

            Snapshot = new LeaderboardSnapshot {PlayerLeaderboardData = rows, PlayerProfile = playerProfile};

            // totalCount must be set before RefillCells, which fills cells for indices 0 to count
            // minus 1.
            ScoresScrollRect.totalCount = rows.Count;
            ScoresScrollRect.RefillCells();

            if (playerProfile == null) return;

            // A player found in the top rows reuses that row's placement and score, with no
            // further request.
            var playerRow = rows.FirstOrDefault(row => row.PlayerName == playerProfile.name);
            if (playerRow != null)
            {
                ShowPlayerCell(playerProfile, playerRow.Placement.ToString(), playerRow.Score);
                return;
            }

            // Below the top scores, the server tells the placement; without a score on this board there is none.
            App42API.BuildScoreBoardService().GetUserRanking(SingletonUnity<RankingService>.Instance.BoardName,
                playerProfile.name, new CallBack(response =>
                    {
                        // Only the first score of the answer is read, and its rank comes from the
                        // server as a string.
                        var score = ((Game) response).GetScoreList()[0];
                        ShowPlayerCell(playerProfile, score.GetRank(), score.GetValue());
                    },
                    exception => ShowPlayerCell(playerProfile, null, 0)));
        }

        private static void ShowPlayerCell(RankingProfile playerProfile, string rank, double score)
        {
            // This writes into the service's shared profile object, so the rank and score stay on
            // RankingService.Profile.
            playerProfile.Rank = rank;
            playerProfile.Score = score;
            Helpers.FindObjectOfType<RankingController>().UpdatePlayerCell(playerProfile);
        }

        /// <summary>
        /// Hands the server's answer to a pair of actions.
        /// </summary>
        public class CallBack : App42CallBack
        {
            private readonly Action<object> _success;
            private readonly Action<Exception> _failure;

            public CallBack(Action<object> success, Action<Exception> failure)
            {
                _success = success;
                _failure = failure;
            }

            public void OnSuccess(object response)
            {
                // Neither action is checked for null, so both must be given.
                _success(response);
            }

            public void OnException(Exception exception)
            {
                _failure(exception);
            }
        }
    }
}
