/*
 * Connects the game to Google Play Games through Unity's Social API. On Start it activates Play
 * Games as the Social platform and signs the player in, unless a stored choice says the last
 * attempt failed. The outcome of each attempt is remembered in PlayerPrefs. The static report
 * methods and the UI methods do nothing while the local user is not authenticated.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class SocialManager : SingletonBehaviour<SocialManager>
{
    void Start ()
    {
        DontDestroyOnLoad(this);

        PlayGamesClientConfiguration cfg = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(cfg);
        // Activate makes PlayGamesPlatform the active Social implementation, so the Social calls
        // below go to Play Games.
        PlayGamesPlatform.Activate();

        if (!Social.localUser.authenticated)
        {
            // A stored "false" comes only from a failed Authenticate. After one, automatic sign-in
            // is skipped on every later start, since only a successful attempt writes "true". The
            // key must be spelled exactly as here.
            if (PlayerPrefs.HasKey("AuthenticationChoise") && PlayerPrefs.GetString("AuthenticationChoise") == "false")
            {
                return;
            }

            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("Authentication successful");
                    PlayerPrefs.SetString("AuthenticationChoise", "true");
                }
                else
                {
                    Debug.Log("Authentication failed");
                    PlayerPrefs.SetString("AuthenticationChoise", "false");
                }
            });
        }
    }

    public static void ReportProgress(string id, double progress)
    {
        if (!Social.localUser.authenticated)
            return;

        // In the Windows editor the report is only logged and not sent.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log("Reported achievement with ID: " + id);
            return;
        }

        // Progress follows Social.ReportProgress, where 100 marks the achievement as unlocked.
        Social.ReportProgress(id, progress, success =>
        {
            if (success)
                Debug.Log("Reported achievement: " + id + " with progress: " + progress);
            else
                Debug.Log("Failed to report achievement: " + id);
        });
    }

    public static void ReportHighscore(string id, long score)
    {
        if (!Social.localUser.authenticated)
            return;

        // Unlike achievements, scores have no editor check and are always sent when signed in.
        Social.ReportScore(score, id, success =>
        {
            if (success)
                Debug.Log("Reported leaderboard: " + id);
            else
                Debug.Log("Failed to report leaderboard: " + id);
        });
    }


    public void ShowAchievementsUI()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    public void ShowLeaderboardUI()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void ShowLeaderboardUI(LeaderboardID.ID id)
    {
        if (Social.localUser.authenticated)
        {
            // Calls PlayGamesPlatform directly to open a single leaderboard, using the string
            // mapped from the enum by LeaderboardID.
            PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardID.GetPlatformSpecificID(id));
        }
    }
}
