/*
 * Wraps sign-in, one leaderboard and achievements on Unity's Social API, backed by Google Play
 * Games. CheckAuthenticated signs the user in, raises Authenticated on a fresh sign-in and refills
 * AchievementTable, which CompleteAchievement searches. Score and UI calls go straight to
 * Social.Active.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class GameCenterConnection
{
    /// <summary>
    /// Runs once, before any member is first used, so every call below finds Play Games initialized
    /// and activated as Social.Active.
    /// </summary>
    static GameCenterConnection()
    {
        AchievementTable = new List<IAchievement>();
        MainThreadDispatcher.Create();
        
        var _config = new PlayGamesClientConfiguration.Builder()
            .Build();

        GooglePlayGames.PlayGamesPlatform.InitializeInstance(_config);
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    public static List<IAchievement> AchievementTable;

    public static event EventHandler Authenticated;

    private static string GlobalLeaderBoard
    {
        get { return "LEADERBOARD_ID"; }
    }

    public static bool IsAuthenticated
    {
        get { return Social.Active != null && Social.Active.localUser.authenticated; }
    }

    public static string UserName
    {
        get { return Social.Active.localUser.userName; }
    }

    public static void PostScore(int score, Action<bool> callback)
    {
        Social.Active.ReportScore(score, GlobalLeaderBoard, callback);
    }

    public static void LoadScore(Action<int> scorecallback)
    {
        // If the local user has no entry among the loaded scores, the callback gets 0. The result
        // goes through MainThreadDispatcher rather than being passed on directly from the load
        // callback.
        Social.Active.LoadScores(GlobalLeaderBoard, (arr)=>
        {
            int foundScore = 0;
            foreach (var scoreData in arr)
            {
                if(scoreData.userID == Social.Active.localUser.id)
                {
                    foundScore = (int)scoreData.value;
                    break;
                }
            }
            MainThreadDispatcher.Dispatch(()=>
            {
                scorecallback(foundScore);
            });
        });
    }
	
	public static void CheckAuthenticated(Action<bool> callback = null)
	{
		// Captured before the attempt so the event fires only when the user goes from signed out
		// to signed in, not on repeat checks.
		bool prevauth = IsAuthenticated;
        Social.Active.localUser.Authenticate((bool success)=>
        {
			if (success && !prevauth && Authenticated != null)
			{
				Authenticated(null, EventArgs.Empty);
					
				// Achievements are reloaded only on that fresh sign-in, and only when
				// Authenticated has a subscriber.
				Social.LoadAchievements((achievementTable)=>
				{
					AchievementTable.Clear();
					AchievementTable.AddRange(achievementTable);
				});
			}
				
				if (callback != null)
					callback(success);
		});
	}

    public static void OpenLeaderBoard()
    {
        (Social.Active as GooglePlayGames.PlayGamesPlatform).ShowLeaderboardUI(GlobalLeaderBoard);
    }

    public static void OpenAchievementsUI()
    {
        (Social.Active as GooglePlayGames.PlayGamesPlatform).ShowAchievementsUI();
    }
    
    /// <summary>
    /// Matches ids against AchievementTable, so the callback is never invoked for an unknown id or
    /// before achievements have loaded. An already completed achievement reports false without
    /// contacting the service.
    /// </summary>
    public static void CompleteAchievement(string id, Action<bool> callback)
    {
        foreach (var achievement in AchievementTable)
        {
            if(achievement.id== id)
            {
                if (achievement.percentCompleted == 100)
                {
                    if (callback != null)
                        callback(false);
                }
                else
                {
                    achievement.percentCompleted = 100;
                    achievement.ReportProgress((value) =>
                    {
                        if (callback != null)
                            callback(value);
                    });
                }
                
            }
        }

    }
}
