using UnityEngine;

/// <summary>
/// Signs the player in to the leaderboard service, reports high scores and opens the board.
/// </summary>
public class LeaderBoardManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Social.localUser.Authenticate(success => Debug.Log("Leaderboard sign-in: " + (success ? "success" : "failed")));
    }

    public void updateHighscoreLeaderBoard(int score)
    {
        // Scores made while signed out are not reported.
        if (!Social.localUser.authenticated)
        {
            Debug.Log("Not signed in, score not reported: " + score);
            return;
        }

        Social.ReportScore(score, GPGSIds.leaderboard_high_score, success => Debug.Log("Score " + score + " reported: " + success));
    }

    public void leaderBoardButtonClicked()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
            return;
        }

        // Signs in first and opens the board only if that works.
        Social.localUser.Authenticate(success =>
        {
            Debug.Log("Leaderboard sign-in: " + (success ? "success" : "failed"));
            if (success)
            {
                Social.ShowLeaderboardUI();
            }
        });
    }
}
