using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using Controllers;
using Data;
using ExUnity;
using Managers;
using UnityEngine;

namespace Services
{
    /// <summary>
    /// Achievements, and the player's ranking profile and scores on the server.
    /// </summary>
    public class RankingService : SingletonUnity<RankingService>
    {
        public const string DatabaseName = "Ranking";
        public const string ProfilesCollectionName = "Profiles";

        /// <summary>
        /// The condition of each achievement, in their order, as its text states it: rank points to reach, or a
        /// chapter (1 to 10) to complete.
        /// </summary>
        private static readonly (bool IsRank, int Value)[] Conditions =
        {
            (true, 15), (false, 1), (true, 45), (false, 2), (true, 75), (false, 3), (true, 105), (false, 4),
            (false, 5), (true, 165), (false, 6), (false, 7), (true, 225), (false, 8), (true, 255), (false, 9),
            (false, 10)
        };

        public List<Achievement> Achievements;

        public RankingProfile Profile { get; set; }

        /// <summary>
        /// Each language has a board of its own.
        /// </summary>
        public string BoardName => "Ranking" + Singleton<LanguageManager>.Instance.CurrentLanguage.Id;

        public override void Awake()
        {
            base.Awake();

            UpdateAchievementsLanguage();

            LoadProfile();
        }

        public void UpdateAchievementsLanguage()
        {
            for (var i = 0; i < Achievements.Count; ++i)
            {
                Achievements[i].UpdateLanguage(i);
            }
        }

        /// <summary>
        /// Marks and returns the first achievement newly earned, or -1. An achievement with a vehicle makes it
        /// the saved vehicle animation.
        /// </summary>
        public int CheckForEarningAchievement()
        {
            var rankPoints = SingletonUnity<Player>.Instance.RankPoints;
            for (var i = 0; i < Achievements.Count; ++i)
            {
                if (PrefsManager.IsAchievementEarned(i)) continue;

                var condition = Conditions[i];
                var earned = condition.IsRank
                    ? rankPoints >= condition.Value
                    : PrefsManager.IsChapterCompleted(condition.Value - 1);
                if (!earned) continue;

                PrefsManager.EarnAchievement(i);

                var vehicleAnimName = Achievements[i].VehicleAnimName;
                if (!string.IsNullOrEmpty(vehicleAnimName)) PrefsManager.SetVehicleAnim(vehicleAnimName);

                return i;
            }

            return -1;
        }

        private void LoadProfile()
        {
            var nickname = PrefsManager.GetNickname();
            if (string.IsNullOrEmpty(nickname)) return;

            App42API.BuildStorageService().FindDocumentByKeyValue(DatabaseName, ProfilesCollectionName, "name",
                nickname, new LeaderboardController.CallBack(
                    response => Profile = JsonUtility.FromJson<RankingProfile>(
                        ((Storage) response).GetJsonDocList()[0].GetJsonDoc()),
                    exception => Debug.Log("Profile not loaded: " + exception.Message)));
        }

        public void IsNicknameTaken(string nickname, Action<bool> callback)
        {
            App42API.BuildStorageService().FindDocumentByKeyValue(DatabaseName, ProfilesCollectionName, "name",
                nickname, new LeaderboardController.CallBack(
                    response => callback(true),
                    exception => callback(!(exception is App42NotFoundException))));
        }

        /// <summary>
        /// Keeps the name and avatar on the server, saves the nickname and sends the score; answers null when
        /// the server refuses.
        /// </summary>
        public void AddProfile(string nickname, int avatarId, Action<RankingProfile> callback)
        {
            var profile = new RankingProfile {name = nickname, avatarId = avatarId};
            App42API.BuildStorageService().InsertJSONDocument(DatabaseName, ProfilesCollectionName,
                JsonUtility.ToJson(profile), new LeaderboardController.CallBack(response =>
                {
                    PrefsManager.SetNickname(nickname);
                    Profile = profile;
                    SendUserScore();
                    callback(profile);
                }, exception => callback(null)));
        }

        /// <summary>
        /// Saves the rank points of the current language to that language's board, once there is a profile.
        /// </summary>
        public void SendUserScore()
        {
            if (Profile == null) return;

            App42API.BuildScoreBoardService().SaveUserScore(BoardName, Profile.name,
                SingletonUnity<Player>.Instance.RankPoints, new LeaderboardController.CallBack(
                    response => { },
                    exception => Debug.Log("Score not sent: " + exception.Message)));
        }
    }
}
