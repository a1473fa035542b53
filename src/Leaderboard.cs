using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Shows the Play Games leaderboard of a scene, signing in first when needed; kept across scenes.
/// </summary>
public class Leaderboard : MonoBehaviour
{
    public static Leaderboard Instance { get; private set; }

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowLeaderboard(string leaderboardName)
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(success =>
            {
                if (success)
                    ShowLeaderboard(leaderboardName);
            });
            return;
        }
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardName);
    }
}
