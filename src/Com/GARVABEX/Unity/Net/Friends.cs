/*
 * Shows one randomly chosen friend's score from the leaderboard of the last played mode. Start
 * authenticates first if needed, then GetInfo loads the friends-only scores. It picks one entry at
 * random, loads that user's profile and writes the name and formatted score into the two Text
 * fields. If the load fails, or the mode has no leaderboard, the texts are left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using System;

namespace Com.GARVABEX.Unity.Net
{
    public class Friends : MonoBehaviour
    {
        public Text FriendName;
        public Text friendValue;

        void Start()
        {
            if (Social.localUser.authenticated)
            {
                GetInfo();
            }
            else
            {
                // GetInfo runs after the authentication attempt whether or not it succeeded.
                Social.localUser.Authenticate((bool success) =>
                {
                    GetInfo();
                });
            }
        }

        void GetInfo()
        {
            string leaderboardName = DataHelper.NameConvert(GameInfo.Instance.lastPlayedMode);
            // NameConvert returns an empty string for modes without a leaderboard, such as Versus,
            // so nothing is loaded.
            if (leaderboardName != string.Empty)
            {
                var leaderboard = Social.CreateLeaderboard();
                leaderboard.id = leaderboardName;
                leaderboard.userScope = UserScope.FriendsOnly;
                leaderboard.LoadScores((bool success) =>
                {
                    int length = leaderboard.scores.Length;
                    if (success && length > 0)
                    {
                        // The int Range excludes its upper bound, so the index always falls inside
                        // the scores array.
                        int index = UnityEngine.Random.Range(0, length);
                        var lucklyFriend = leaderboard.scores[index];
                        // Only this one ID is requested, so profiles[0] is the chosen friend. The
                        // entry's formattedValue is captured by the closure and written alongside
                        // the name.
                        Social.LoadUsers(new[] { lucklyFriend.userID }, (profiles) =>
                        {
                            FriendName.text = profiles[0].userName;
                            friendValue.text = lucklyFriend.formattedValue;
                        });
                    }
                });
            }
        }
    }
}
