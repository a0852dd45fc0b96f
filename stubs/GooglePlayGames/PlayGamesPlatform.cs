// Stand-in for the Google Play Games plugin: no network; one local player signs in a frame after asking, and scores and achievements are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform Instance;
        private static readonly List<Achievement> Achievements = new List<Achievement>();
        private readonly LocalUser User = new LocalUser();
        private readonly List<Score> Scores = new List<Score>();

        // No effect here: the stand-in logs what it shows either way.
        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        /// <summary>
        /// In the plugin, Activate returns the platform and creates a default instance when none
        /// exists; this one returns nothing and sets Social.Active to null unless
        /// InitializeInstance ran first.
        /// </summary>
        public static void Activate()
        {
            Social.Active = Instance;
        }

        // Called by the start for each achievement the game knows, as the developer console would list them.
        public static void RegisterAchievement(string id)
        {
            Achievements.Add(new Achievement { id = id });
        }

        public ILocalUser localUser
        {
            get { return User; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Score kept = Scores.Find(s => s.leaderboardID == board && s.userID == User.id);
            // Only a higher score replaces the kept one here, although real leaderboards can also
            // be set up so that lower scores rank first.
            if (kept == null || kept.value < score)
            {
                Scores.Remove(kept);
                Scores.Add(new Score { userID = User.id, userName = User.userName, value = score, leaderboardID = board });
            }
            Engine.Later(() => callback(true));
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            IScore[] scores = Scores.Where(s => s.leaderboardID == leaderboardID).ToArray();
            Engine.Later(() => callback(scores));
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] achievements = Achievements.ToArray();
            Engine.Later(() => callback(achievements));
        }

        public void ShowLeaderboardUI()
        {
            foreach (string board in Scores.Select(s => s.leaderboardID).Distinct().ToArray())
            {
                ShowLeaderboardUI(board);
            }
        }

        public void ShowLeaderboardUI(string leaderboardID)
        {
            Debug.Log("[Play Games] leaderboard " + leaderboardID + ":");
            foreach (Score score in Scores.Where(s => s.leaderboardID == leaderboardID).OrderByDescending(s => s.value))
            {
                Debug.Log("  " + score.userName + ": " + score.value);
            }
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[Play Games] achievements:");
            foreach (Achievement achievement in Achievements)
            {
                Debug.Log("  " + achievement.id + ": " + achievement.percentCompleted + "%");
            }
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName { get { return "Player"; } }
            public string id { get { return "player-1"; } }

            public void Authenticate(Action<bool> callback)
            {
                Engine.Later(() =>
                {
                    authenticated = true;
                    callback(true);
                });
            }
        }

        private class Score : IScore
        {
            public string userID { get; set; }
            public string userName { get; set; }
            public long value { get; set; }
            public string leaderboardID { get; set; }
        }

        private class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }

            public void ReportProgress(Action<bool> callback)
            {
                Debug.Log("[Play Games] achievement " + id + ": " + percentCompleted + "%");
                Engine.Later(() => callback(true));
            }
        }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
