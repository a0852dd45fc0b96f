/*
 * Keeps one best score and keeps it in step with GameCenterConnection. The score is loaded from
 * EncryptedPlayerPrefs under "Score" when the class is first used. _lowerIsBetter decides whether
 * a lower or a higher value counts as the best in every comparison. GetScore and SaveScore pass
 * their callbacks to MainThreadDispatcher.Dispatch on every path, after any remote load or post
 * has returned.
 */
using System;

public static class ScoreManager
{
    static int _localHighScore;
    /// <summary>
    /// This is read at each comparison, so changing it later only affects comparisons made after
    /// the change.
    /// </summary>
    public static bool _lowerIsBetter = false;
    public static int LocalHighScore
    {
        get { return _localHighScore; }
    }

    static ScoreManager()
    {
        // When nothing has been stored yet, the best starts at 0.
        _localHighScore = EncryptedPlayerPrefs.GetInt("Score", 0);
        // Each time the player is authenticated, the local best is posted again and the result of
        // the post is ignored.
        GameCenterConnection.Authenticated += GameCenterConnection_Authenticated;
    }

    private static void GameCenterConnection_Authenticated(object sender, EventArgs e)
    {
        GameCenterConnection.PostScore(_localHighScore, success =>
        {

        });
    }

    public static void GetScore(Action<int> scoreCallback)
    {
        if (GameCenterConnection.IsAuthenticated)
        {
            GameCenterConnection.LoadScore(score =>
            {
                // The remote score is worse than the local one. For example, when higher is
                // better, a remote 80 and a local 100 cause 100 to be posted again, and the
                // callback receives 100.
                if((_lowerIsBetter && score > _localHighScore) || (!_lowerIsBetter && score < _localHighScore))
                {
                    GameCenterConnection.PostScore(_localHighScore, success =>
                    {
                        MainThreadDispatcher.Dispatch(() =>
                        {
                            scoreCallback(_localHighScore);
                        });
                    });
                }
                else if ((_lowerIsBetter && score < _localHighScore) || (!_lowerIsBetter && score > _localHighScore))
                {
                    // The remote score is better, for example 120 against a local 100, so it is
                    // adopted at once and saved inside the dispatched action. Equal scores fall
                    // through to the final else branch, which changes nothing.
                    _localHighScore = score;
                    MainThreadDispatcher.Dispatch(() =>
                    {
                        SaveScoreLocal(_localHighScore);
                        scoreCallback(_localHighScore);
                    });
                }
                else
                {
                    MainThreadDispatcher.Dispatch(() =>
                    {
                        scoreCallback(_localHighScore);
                    });
                }
            });
        }
        else
        {
            MainThreadDispatcher.Dispatch(() =>
            {
                scoreCallback(_localHighScore);
            });
        }
    }

    public static void SaveScore(int score, Action<bool> highscorecallback)
    {
        // A tie is not a new best. When _lowerIsBetter is set, a score of 90 beats a best of 100.
        var newHighScore = (_lowerIsBetter && score < _localHighScore) || (!_lowerIsBetter && score > _localHighScore);
        if (newHighScore)
        {
            _localHighScore = score;
            // The score is saved locally before any post, so it is stored whatever the post
            // reports.
            SaveScoreLocal(_localHighScore);
            if (GameCenterConnection.IsAuthenticated)
            {
                GameCenterConnection.PostScore(_localHighScore, success =>
                {
                    MainThreadDispatcher.Dispatch(() =>
                    {
                        highscorecallback(newHighScore);
                    });
                });
            }
            else
            {
                MainThreadDispatcher.Dispatch(() =>
                {
                    highscorecallback(newHighScore);
                });
            }
        }
        else
        {
            MainThreadDispatcher.Dispatch(() =>
            {
                highscorecallback(newHighScore);
            });
        }
    }

    private static void SaveScoreLocal(int score)
    {
        // This is the same key that the static constructor reads.
        EncryptedPlayerPrefs.SetInt("Score", score);
    }
}
