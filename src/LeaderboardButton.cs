/*
 * Drives a button that opens the leaderboard. With RequireConnection, the button stays disabled
 * until sign-in succeeds and then opens directly; otherwise it is always clickable and signs in
 * before opening.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LeaderboardButton : MonoBehaviour
{
    public bool RequireConnection;

    Button _btn;
    
    void ConnectThenOpenLeaderboard()
    {
        GameCenterConnection.CheckAuthenticated((success) =>
        {
            if (success)
            {
                GameCenterConnection.OpenLeaderBoard();
            }
        });
    }
    
    void OpenLeaderboard()
    {
        GameCenterConnection.OpenLeaderBoard();
    }

    void Start()
    {
        _btn = GetComponent<Button>();

        if (RequireConnection)
        {
            _btn.interactable = false;
            GameCenterConnection.CheckAuthenticated((success) =>
            {
                if (success)
                {
                    _btn.interactable = true;
                }
                else
                {
                    // After a failed attempt, the button waits for a later sign-in elsewhere;
                    // Authenticated is raised only on a change from signed out to signed in.
                    GameCenterConnection.Authenticated += GameCenterConnection_Authenticated;
                }
            });
            _btn.onClick.AddListener(OpenLeaderboard);
        }
        else
        {
            _btn.interactable = true;
            _btn.onClick.AddListener(ConnectThenOpenLeaderboard);
        }
    }

    private void GameCenterConnection_Authenticated(object sender, System.EventArgs e)
    {
        _btn.interactable = true;
    }

    void OnDestroy()
    {
        // The event is static, so this removes the handler a destroyed button would otherwise
        // leave behind; removing a handler that was never added has no effect.
        GameCenterConnection.Authenticated -= GameCenterConnection_Authenticated;
    }
}
