// Jobs of the GameOver scene (22-25) and the score rules.
using System;
using Com.GARVABEX.Unity.Net;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameOverTests : GameTest
    {
        private static string Text(string path)
        {
            return Get<Text>("Canvas/" + path).text;
        }

        [Fact]
        public void Result()
        {
            Play("wait 4.1");
            Enter("Classic", 100);
            Play("move Player 40 60", "wait 0.1", "move Player 1040 60", "wait 0.1", "move Player 40 60", "wait 2");
            CrashToGameOver();
            // Convert.ToInt32 rounds a .5 to the even neighbour, so 2.5 s becomes 2; the panel's
            // first line must show this same rounded time.
            int time = Convert.ToInt32(LevelManager.elaspedTime);
            // 2500 / 102 is integer division and gives 24, then the float product is subtracted
            // and the result rounded: a time of 3 gives 24 - 3.9 = 20.1, so 20.
            int score = Convert.ToInt32(2500 / 102 - time * 1.3f);
            Assert.Equal(time.ToString(), Text("ClassicPanel/Line1/Value1"));
            Assert.Equal("2500", Text("ClassicPanel/Line2/Value2"));
            // Right after the crash the shown score must still be below the final one, so it
            // climbs; 2.3 s later it must have reached it.
            Assert.True(int.Parse(Text("Score")) < score);
            Play("wait 2.3");
            Assert.Equal(score.ToString(), Text("Score"));
            Assert.Equal(score, PlayerPrefs.GetInt("ClassicScore"));
            Assert.True(Go("Canvas/NewRecord").activeSelf);
            Assert.False(Go("Canvas/Crashed").activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("PlaytimesClassic"));
            Assert.Equal(1, PlayerPrefs.GetInt("FirstCrash"));
            Play("press Home", "wait 0.6");
            Assert.Contains("LEADERBOARD_CLASSIC_ID: 1. Player " + score, Play("press Leaderboard"));
            string achievements = Play("press Achievements");
            Assert.Contains("ACHIEVEMENT_FIRST_CRASH_ID 100%", achievements);
            Assert.Contains("ACHIEVEMENT_CLASSIC_PLAYTIMES_ID 0.1%", achievements);
        }

        [Fact]
        public void SpeedScore()
        {
            Enter("Speed", 100);
            Play("press Tap", "wait 2");
            CrashToGameOver();
            Play("wait 2.3");
            // With 2.6 s elapsed this gives 26.52 - 1.3 = 25.22, rounded to 25; the 1 is the same
            // count that the panel's second line must show.
            int expected = Convert.ToInt32(LevelManager.elaspedTime * 10.2f - 1 * 1.3f);
            Assert.Equal(Convert.ToInt32(LevelManager.elaspedTime).ToString(), Text("SpeedPanel/Line1/Value1"));
            Assert.Equal("1", Text("SpeedPanel/Line2/Value2"));
            Assert.Equal(expected.ToString(), Text("Score"));
            Assert.Equal(expected, PlayerPrefs.GetInt("SpeedScore"));
        }

        [Fact]
        public void CooperationRoleOfUpperCrash()
        {
            IAPButton.IAPButtonStoreManager.Instance.MarkOwnedForTest("unlock_cooperation");
            Enter("Cooperation", 100);
            Play("move Player 540 1500");
            CrashToGameOver();
            // Moving the player to y 1500 must leave dieOf false and make the panel name P2 as the
            // role.
            Assert.False(Player.dieOf);
            Assert.Equal("P2", Text("CooperationPanel/Line3/Value3"));
        }

        // The run scores 500 / 102 - 1 × 1.3 = 3, as much as the saved best.
        [Fact]
        public void TieKeepsCrashedBanner()
        {
            PlayerPrefs.SetInt("ClassicScore", 3);
            Enter("Classic", 100);
            Play("move Player 40 60", "wait 0.1");
            CrashToGameOver();
            Assert.Equal("1", Text("ClassicPanel/Line1/Value1"));
            Assert.Equal("500", Text("ClassicPanel/Line2/Value2"));
            Assert.True(Go("Canvas/Crashed").activeSelf);
            Assert.False(Go("Canvas/NewRecord").activeSelf);
            Assert.Equal(3, PlayerPrefs.GetInt("ClassicScore"));
        }

        [Fact]
        public void FriendsScore()
        {
            // The friend is registered before the run so that the game-over page can list that
            // friend's Classic score.
            Play("friend Alice Classic 40");
            Enter("Classic", 100);
            CrashToGameOver();
            Assert.Equal("Alice", Text("Friends/FriendName"));
            Assert.Equal("40", Text("Friends/FriendValue"));
        }

        [Fact]
        public void AdsByProbability()
        {
            Enter("Classic", 100);
            CrashToGameOver();
            Ads ads = Get<Ads>("Ads");
            // Clearing first drops reports made on the way to the game-over screen, so the checks
            // below see only what Show adds.
            Engine.reports.Clear();
            ads.Show(0);
            Assert.Empty(Engine.reports);
            ads.Show(100);
            Assert.Equal(new[] { "ad shows" }, Engine.reports);
        }

        [Fact]
        public void NoAdsWithRemoveAds()
        {
            IAPButton.IAPButtonStoreManager.Instance.MarkOwnedForTest("remove_ads");
            Enter("Classic", 100);
            CrashToGameOver();
            Engine.reports.Clear();
            // Owning remove_ads must silence even Show(100), which AdsByProbability shows reports
            // once otherwise.
            Get<Ads>("Ads").Show(100);
            Assert.Empty(Engine.reports);
        }

        [Fact]
        public void RetryAndHome()
        {
            Enter("Classic", 100);
            CrashToGameOver();
            Assert.Contains("scene loaded: Classic", Play("press Retry"));
            Play("press Pause", "press Home", "wait 0.3");
            // 0.3 s after Home the canvas must be more than half faded, yet the Title scene loads
            // only in the next 0.2 s.
            Assert.True(Get<CanvasGroup>("Canvas").alpha < 0.5f);
            Assert.Contains("scene loaded: Title", Play("wait 0.2"));
            Assert.True(GameInfo.Instance.isPlayed);
            Assert.Equal(1920, Go("Canvas/Page").transform.localPosition.y);
            // The cast to Color32 rounds each channel to a byte, so 127 matches any channel within
            // about half a step of 127/255, and the bytes are then compared exactly.
            Assert.Equal(Rgb(127, 127, 127), (Color32)Get<Camera>("MainCamera").backgroundColor);
            Assert.True(Get<DG.Tweening.DOTweenAnimation>("Canvas/Functions/Options").isPlaying);
            Assert.True(Get<DG.Tweening.DOTweenAnimation>("Canvas/Functions/Social").isPlaying);
        }
    }
}
