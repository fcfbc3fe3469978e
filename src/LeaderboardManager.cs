/*
 * Reports a score to the platform's leaderboard through Unity's Social API from one lazily made
 * shared instance. Init must set the leaderboard id before UpdateLeaderboard is called, and a
 * failed report is only logged.
 */
using UnityEngine;

public class LeaderboardManager
{
    private static LeaderboardManager instance;
    private string leaderboardId;

    public static LeaderboardManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LeaderboardManager();
            }
            return instance;
        }
    }

    public void Init(LeaderboardVO leaderboardVO)
    {
        // Every platform other than iOS, including the editor, uses androidID.
        leaderboardId = Application.platform == RuntimePlatform.IPhonePlayer ? leaderboardVO.iosID : leaderboardVO.androidID;
    }

    public void UpdateLeaderboard(int score)
    {
        Social.ReportScore(score, leaderboardId, success =>
        {
            if (!success)
            {
                Debug.Log("Failed to report score " + score + " to leaderboard " + leaderboardId);
            }
        });
    }
}
