// Jobs of the Title scene (1-13), issue 4 and the bought items (26).
using DG.Tweening;
using GooglePlayGames;
using I2.Loc;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TitleTests : GameTest
    {
        /// <summary>
        /// The two prefixes are paths under Title's canvas. Orange is the colour of an unlocked
        /// mode's panel and header text.
        /// </summary>
        private const string Modes = "Canvas/Page/Modes/";
        private const string Options = "Canvas/Functions/Options/";
        private static readonly Color32 Orange = Rgb(255, 192, 0);

        [Fact]
        public void MenuStart()
        {
            // Signing in before the first command makes Title start signed in.
            SignIn();
            string output = Play("wait 0.1", "press Achievements");
            Assert.Equal(Application.version, Get<Text>("Canvas/Version").text);
            Assert.NotEqual("", Application.version);
            // A first start stores unlock flags for Classic and Speed only. The Cooperation and
            // Versus keys stay absent until bought.
            Assert.Equal(1, PlayerPrefs.GetInt("ClassicisUnlock"));
            Assert.Equal(1, PlayerPrefs.GetInt("SpeedisUnlock"));
            Assert.False(PlayerPrefs.HasKey("CooperationisUnlock"));
            Assert.False(PlayerPrefs.HasKey("VersusisUnlock"));
            Assert.True(Advertisement.IsReady());
            Assert.Contains("Play Games achievements", output);
            Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID", output);
        }

        [Fact]
        public void ModeMenu()
        {
            // The score is stored before Title starts so the menu reads it. Without a stored rank,
            // "---" is shown.
            PlayerPrefs.SetInt("ClassicScore", 120);
            Play("wait 0.1");
            Assert.Equal("120", Get<Text>(Modes + "Classic/Unlock/Score/Value").text);
            Assert.Equal("---", Get<Text>(Modes + "Classic/Unlock/Rank/Value").text);
            // At about 1.5 s Speed's score text has faded. By 2.2 s Classic's score group has
            // faded out, and by 4.0 s its rank group is visible.
            Play("wait 1.4");
            Assert.True(Get<Text>(Modes + "Speed/Unlock/Score/Value").color.a < 0.1f);
            Play("wait 0.7");
            Assert.True(Get<CanvasGroup>(Modes + "Classic/Unlock/Score").alpha < 0.1f);
            Play("wait 1.8");
            Assert.True(Get<CanvasGroup>(Modes + "Classic/Unlock/Rank").alpha > 0.9f);

            // An unlocked mode shows its Unlock child and the orange colours. A locked one shows
            // Locked and no orange.
            Assert.Equal(Orange, (Color32)Get<Image>(Modes + "Classic").color);
            Assert.True(Go(Modes + "Classic/Unlock").activeSelf);
            Assert.False(Go(Modes + "Classic/Locked").activeSelf);
            Assert.Equal(Rgb(45, 45, 45), (Color32)Get<Image>(Modes + "Classic/Header").color);
            Assert.Equal(Orange, (Color32)Get<Text>(Modes + "Classic/Header/Text").color);
            Assert.NotEqual(Orange, (Color32)Get<Image>(Modes + "Cooperation").color);
            Assert.False(Go(Modes + "Cooperation/Unlock").activeSelf);
            Assert.True(Go(Modes + "Cooperation/Locked").activeSelf);
        }

        [Fact]
        public void EnterMode()
        {
            // The first entry goes through Hints and records ClassicisGuide. After Home, a later
            // entry skips Hints.
            Assert.Contains("scene loaded: Hints", Play("press Classic"));
            Assert.Equal(1, PlayerPrefs.GetInt("ClassicisGuide"));
            Assert.Equal("Classic", GameInfo.Instance.lastPlayedMode);
            Play("press Start", "press Pause", "press Home", "wait 1");
            string output = Play("press Classic");
            Assert.Contains("scene loaded: Classic", output);
            Assert.DoesNotContain("Hints", output);
        }

        [Fact]
        public void Hints()
        {
            Play("press Speed");
            // Only the chosen mode's hint panel is active.
            Assert.True(Go("Canvas/UIHints/HintsSpeed").activeSelf);
            Assert.False(Go("Canvas/UIHints/HintsClassic").activeSelf);
            Assert.False(Go("Canvas/UIHints/HintsCooperation").activeSelf);
            Assert.False(Go("Canvas/UIHints/HintsVersus").activeSelf);
            Assert.Contains("scene loaded: Speed", Play("press Start"));
        }

        [Fact]
        public void Vibration()
        {
            // Vibration off stores 0 and hides the Vibrate option. This still holds after a run
            // and a return to Title. On stores 1.
            Play("press VibrateOff");
            Assert.Equal(0, PlayerPrefs.GetInt("Vibrate"));
            Assert.False(Go(Options + "Vibrate").activeSelf);
            Play("press Classic", "press Start", "press Pause", "press Home", "wait 1");
            Assert.False(Go(Options + "Vibrate").activeSelf);
            Play("press VibrateOn");
            Assert.Equal(1, PlayerPrefs.GetInt("Vibrate"));
            Assert.True(Go(Options + "Vibrate").activeSelf);
        }

        [Fact]
        public void Language()
        {
            Play("wait 0.1");
            // English is the default. Picking index 1 of the Languages list gives Chinese.
            Assert.Equal("English", PlayerPrefs.GetString("Language"));
            Assert.Equal("Flag_America", Get<Image>(Options + "English").sprite.name);
            Assert.True(Go(Options + "English/Check").activeSelf);
            Play("press Japanese");
            Assert.Equal("Japanese", LocalizationManager.CurrentLanguage);
            Assert.Equal("Japanese", PlayerPrefs.GetString("Language"));
            Play("pick Languages 1");
            Assert.Equal("Chinese", LocalizationManager.CurrentLanguage);
        }

        [Fact]
        public void Sound()
        {
            // Each Sound press toggles the music and swaps the icon.
            Play("press Sound");
            Assert.False(Get<AudioSource>(Options + "Music").isPlaying);
            Assert.Equal("SoundOff", Get<Image>(Options + "Sound").sprite.name);
            Play("press Sound");
            Assert.True(Get<AudioSource>(Options + "Music").isPlaying);
            Assert.Equal("SoundOn", Get<Image>(Options + "Sound").sprite.name);
        }

        [Fact]
        public void Feedback()
        {
            // The first press stores 1 and turns the button orange. The second deletes the key
            // rather than storing 0.
            Play("press Feedback2");
            Assert.Equal(Orange, (Color32)Get<Image>("Canvas/Functions/Social/Feedback2").color);
            Assert.Equal(1, PlayerPrefs.GetInt("Feedback2"));
            Play("press Feedback2");
            Assert.Equal(Color.white, Get<Image>("Canvas/Functions/Social/Feedback2").color);
            Assert.False(PlayerPrefs.HasKey("Feedback2"));
        }

        [Fact]
        public void SignInAfterFourSeconds()
        {
            PlayerPrefs.SetInt("ClassicScore", 300);
            // Automatic sign-in happens between 3.9 s and 4.1 s, and it leaves the local best as
            // it was.
            Play("wait 3.9");
            Assert.Equal("", Get<Text>("Canvas/Account/PlayerName").text);
            Assert.Equal(300, PlayerPrefs.GetInt("ClassicScore"));
            Play("wait 0.2");
            Assert.Equal("Player", Get<Text>("Canvas/Account/PlayerName").text);
            Assert.True(Get<DOTweenAnimation>("Canvas/Account/SigninIcon").isPlaying);
            Assert.Equal(300, PlayerPrefs.GetInt("ClassicScore"));
        }

        // A higher best on the service replaces the local one; a lower one leaves it.
        [Fact]
        public void SignInAfterOneSecondWhenSignedIn()
        {
            SignIn();
            // The service has 250 for both boards. Classic's local 100 is raised to 250, while
            // Speed's 300 stays. One other entry at 400 puts the player second.
            Social.ReportScore(250, "LEADERBOARD_CLASSIC_ID", _ => { });
            Social.ReportScore(250, "LEADERBOARD_SPEED_ID", _ => { });
            PlayerPrefs.SetInt("ClassicScore", 100);
            PlayerPrefs.SetInt("SpeedScore", 300);
            PlayGamesPlatform.Instance.AddFriend("Alice", "LEADERBOARD_CLASSIC_ID", 400);
            // Signed in, this happens at about 1 s: the icon is shown at 0.9 s and gone by 1.1 s.
            Play("wait 0.9");
            Assert.True(Go("Canvas/Account/SigninIcon").activeSelf);
            Play("wait 0.2");
            Assert.False(Go("Canvas/Account/SigninIcon").activeSelf);
            Assert.Equal("Player", Get<Text>("Canvas/Account/PlayerName").text);
            Assert.Equal(250, PlayerPrefs.GetInt("ClassicScore"));
            Assert.Equal(300, PlayerPrefs.GetInt("SpeedScore"));
            Assert.Equal(2, PlayerPrefs.GetInt("ClassicWorldRank"));
        }

        // Issue 4: the Leaderboard button signs in through the scene's GamePlatform.
        [Fact]
        public void LeaderboardSignsInBeforeAutomaticSignIn()
        {
            PlayerPrefs.SetInt("ClassicScore", 300);
            // Pressing Leaderboard at 1 s signs in without waiting for the automatic sign-in, and
            // keeps the local best.
            Play("wait 1", "press Leaderboard");
            Assert.True(Social.localUser.authenticated);
            Assert.Equal("Player", Get<Text>("Canvas/Account/PlayerName").text);
            Assert.True(Get<DOTweenAnimation>("Canvas/Account/SigninIcon").isPlaying);
            Assert.Equal(300, PlayerPrefs.GetInt("ClassicScore"));
        }

        [Fact]
        public void LeaderboardsAndAchievementsSignedIn()
        {
            SignIn();
            Social.ReportScore(250, "LEADERBOARD_SPEED_ID", _ => { });
            // The output names the board, then the rank, player and score.
            Assert.Contains("Play Games leaderboard LEADERBOARD_SPEED_ID: 1. Player 250", Play("press Leaderboard"));
            Assert.Contains("Play Games achievements: none yet", Play("press Achievements"));
        }

        [Fact]
        public void AchievementsSignsInWhenSignedOut()
        {
            // Signed out, Achievements signs in instead of listing.
            string output = Play("press Achievements");
            Assert.DoesNotContain("Play Games achievements", output);
            Assert.True(Social.localUser.authenticated);
            Assert.Equal("Player", Get<Text>("Canvas/Account/PlayerName").text);
        }

        [Fact]
        public void Rate()
        {
            string output = Play("press Rate");
            // The opened address ends with the component's GoogleplayId.
            string id = Get<Com.GARVABEX.Unity.Net.Rate>("Canvas/Functions/Social/Rate").GoogleplayId;
            Assert.NotEqual("", id);
            Assert.Contains("* open url: market://details?id=" + id, output);
        }

        [Fact]
        public void RateRefusesEmptyId()
        {
            Play("wait 0.1");
            Get<Com.GARVABEX.Unity.Net.Rate>("Canvas/Functions/Social/Rate").GoogleplayId = "";
            // Try is used because Play would fail on the exception that an empty id raises. No
            // address is opened.
            string output = Try("press Rate");
            Assert.Contains("* exception: NullReferenceException", output);
            Assert.DoesNotContain("open url", output);
        }

        [Fact]
        public void Share()
        {
            // The share output lists text, url, icon image, type and a non-empty quoted title.
            string output = Play("press Share");
            Assert.Contains("share list", output);
            Assert.Contains("text \"Please say something.\"", output);
            Assert.Contains("url www.game-studio.example", output);
            Assert.Contains("image Assets/Resources/UI/Icon/", output);
            Assert.Contains("type Webpage", output);
            Assert.Matches("title \"[^\"]+\"", output);
        }

        [Fact]
        public void UIEffectsAndCamera()
        {
            Play("wait 0.1");
            // 1920 / (2 × 1080 / 1920) = 1920 / 1.125 ≈ 1706.67.
            Assert.Equal(1920 / (2 * 1080 / 1920f), Get<Camera>("MainCamera").orthographicSize, 0.01);
            var shadow = Get<Shadow>("Canvas/Page/Title");
            // After 30 s the title shadow's distance changes within 0.3 s.
            Play("wait 30");
            Vector2 before = shadow.effectDistance;
            Play("wait 0.3");
            Assert.NotEqual(before, shadow.effectDistance);
        }

        [Fact]
        public void Purchases()
        {
            // Owning Cooperation stores its unlock flag and unlocks its panel. Versus stays
            // locked.
            IAPButton.IAPButtonStoreManager.Instance.MarkOwnedForTest("unlock_cooperation");
            Play("wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("CooperationisUnlock"));
            Assert.Equal(Orange, (Color32)Get<Image>(Modes + "Cooperation").color);
            Assert.True(Go(Modes + "Cooperation/Unlock").activeSelf);
            Assert.False(PlayerPrefs.HasKey("VersusisUnlock"));
            Assert.True(Go(Modes + "Versus/Locked").activeSelf);
        }

        [Fact]
        public void AllPurchasesAchievement()
        {
            SignIn();
            // Owning all three products brings the purchase achievement to 100%.
            foreach (string id in new[] { "unlock_cooperation", "unlock_versus", "remove_ads" })
            {
                IAPButton.IAPButtonStoreManager.Instance.MarkOwnedForTest(id);
            }
            Assert.Contains("YOUR_ACHIEVEMENT_ID 100%", Play("press Achievements"));
        }
    }
}
