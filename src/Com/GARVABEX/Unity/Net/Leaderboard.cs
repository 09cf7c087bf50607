using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Com.GARVABEX.Unity.Net
{
    public class Leaderboard : MonoBehaviour
    {
        public void ShowUI()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                GamePlatform.Instance.SignIn();
            }
        }

        public static void SyncPlayerData(string leaderboardId, string gameMode)
        {
            var leaderboard = Social.CreateLeaderboard();
            leaderboard.id = leaderboardId;
            // Filters the load to the local user only, so localUserScore holds their rank and
            // score.
            leaderboard.SetUserFilter(new[] { Social.localUser.id });
            leaderboard.LoadScores((bool success) =>
            {
                // A failed load keeps the stored rank and best.
                if (!success)
                {
                    return;
                }
                string worldRankKey = gameMode + "WorldRank";
                // The rank the load returned is stored, and a higher score raises the local best.
                int playerRank = leaderboard.localUserScore.rank;
                if (playerRank != PlayerPrefs.GetInt(worldRankKey, 0))
                {
                    PlayerPrefs.SetInt(worldRankKey, playerRank);
                }

                string playerScoreKey = gameMode + "Score";
                long playerScore = leaderboard.localUserScore.value;
                if (playerScore > PlayerPrefs.GetInt(playerScoreKey, 0))
                {
                    // Only raises the local best; a lower server value leaves it.
                    // Convert.ToInt32 throws if the value exceeds the int range.
                    PlayerPrefs.SetInt(playerScoreKey, System.Convert.ToInt32(playerScore));
                }
            });
        }

        public static void SyncPlayerData()
        {
            // Each of the three loads runs on its own callback, so they can complete in any order.
            SyncPlayerData("LEADERBOARD_CLASSIC_ID", "Classic");
            SyncPlayerData("LEADERBOARD_SPEED_ID", "Speed");
            SyncPlayerData("LEADERBOARD_COOPERATION_ID", "Cooperation");
        }
    }
}
