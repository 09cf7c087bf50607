// Jobs of the Classic, Speed, Cooperation and Versus scenes (14-21).
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class RunTests : GameTest
    {
        [Fact]
        public void Run()
        {
            Enter("Classic");
            Play("wait 0.2");
            // Between 0.2 s and 0.6 s the x velocity stays negative and grows in size, while the y
            // velocity stays 0, so the runner speeds up leftwards along Down.
            float before = Player.rigid2d.velocity.x;
            Play("wait 0.4");
            Assert.True(Player.rigid2d.velocity.x < before && before < 0);
            Assert.Equal(0, Player.rigid2d.velocity.y);
            Play("move Player 40 60", "wait 0.1");
            Assert.Equal(500, Player.accDistance, 0.01);
            // The odometer text shows accDistance as a whole number.
            Assert.Equal("500", Get<TextMesh>("Odometer").text);

            // Landing on Left turns the runner 90°, points 2D gravity left at 9.81, and turns the
            // odometer to 270°.
            Play("touch Player Left");
            Assert.Equal(90, Player.rotation);
            Assert.Equal(Vector2.left * 9.81f, Physics2D.gravity);
            Assert.Equal(270, Go("Odometer").transform.eulerAngles.z, 0.01);

            Color32 blue = Rgb(85, 0, 187);
            // At y 1500 on Left the colour is not yet reached after 0.3 s but is reached by 0.6 s,
            // so it changes over a span between those times. The odometer takes the same colour.
            Play("move Player 20 1500", "wait 0.3");
            Assert.NotEqual(blue, (Color32)Get<SpriteRenderer>("Player").color);
            Play("wait 0.3");
            Assert.Equal(blue, (Color32)Get<SpriteRenderer>("Player").color);
            Assert.Equal(blue, (Color32)Get<TextMesh>("Odometer").color);
            // Moving down to y 500 gives a second colour, shared again by runner and odometer.
            Play("move Player 20 500", "wait 0.6");
            Assert.Equal(Rgb(187, 0, 85), (Color32)Get<SpriteRenderer>("Player").color);
            Assert.Equal(Rgb(187, 0, 85), (Color32)Get<TextMesh>("Odometer").color);
        }

        [Fact]
        public void JumpControls()
        {
            Enter("Classic");
            // A 0.2 s hold gives one jump with gravityScale 1000 and a vertical speed of 1500 +
            // 500 × 0.2 = 1600.
            Play("press Tap 0.2");
            Assert.Equal(1000, Player.rigid2d.gravityScale);
            Assert.Equal(1, PlayerController.jumpCount);
            Assert.False(Player.isGrounded);
            Assert.Equal(1500 + 500 * 0.2, Player.rigid2d.velocity.y, 0.1);
            // A tap while airborne adds no jump.
            Play("press Tap 0.2");
            Assert.Equal(1, PlayerController.jumpCount);

            Play("move Player 400 60", "touch Player Down");
            // With the formula, 0.6 s would give 1800. Instead the speed is a fixed 2500 with
            // gravity off, so a hold this long takes another branch. jumpCount keeps counting
            // across the landing.
            Play("press Tap 0.6");
            Assert.Equal(0, Player.rigid2d.gravityScale);
            Assert.Equal(2, PlayerController.jumpCount);
            Assert.Equal(2500, Player.rigid2d.velocity.y, 0.1);
        }

        // Each run's controller flips its own normal jump for the clockwise run.
        [Fact]
        public void NormalJumpSameWayAfterRetry()
        {
            Enter("Classic");
            Play("wait 0.2", "press Tap 0.05");
            Assert.True(Player.rigid2d.velocity.x < 0);
            // Retry builds a new run. The x velocity is still negative, so the new controller
            // starts from the same direction rather than one already flipped.
            Play("press Pause", "press Retry", "touch Player Down", "wait 0.2", "press Tap 0.05");
            Assert.True(Player.rigid2d.velocity.x < 0);
        }

        [Fact]
        public void TrapsAndLevels()
        {
            Enter("Classic", 100);
            Trap trap = Go("Traps").GetComponentsInChildren<Trap>().Single();
            string border = trap.transform.parent.name;
            // The single spawned trap is never on the runner's border, and its border is marked
            // taken.
            Assert.NotEqual("Down", border);
            Assert.True(ScreenBorder.status[border]);
            float start = trap.transform.localPosition.y;
            Play("wait 0.6");
            // In its first 0.6 s the trap rises by half its size in local y.
            Assert.Equal(start + trap.size / 2f, trap.transform.localPosition.y, 0.5);
            Play("wait 5");
            // After 5 more seconds the trap is destroyed, which the Unity null check sees, and its
            // border is free again.
            Assert.True(trap == null);
            Assert.False(ScreenBorder.status[border]);

            float[] ends = { 10, 25, 45, 70 };
            for (int i = 0; i < ends.Length; i++)
            {
                // Each wait stops 0.1 s before an end (10, 25, 45, 70), counted from the current
                // elapsed time. Level i still holds there, and 0.2 s later it is i + 1. The
                // invariant format keeps the decimal point whatever the culture.
                Play(FormattableString.Invariant($"wait {ends[i] - 0.1f - LevelManager.elaspedTime:0.00}"));
                Assert.Equal((Level)i, LevelManager.level);
                Play("wait 0.2");
                Assert.Equal((Level)(i + 1), LevelManager.level);
                if (i == 0)
                {
                    // After the first change, the background needs up to 2 s to reach its new
                    // colour.
                    Play("wait 2");
                    Assert.Equal(Rgb(242, 116, 33), (Color32)Get<SpriteRenderer>("Background").color);
                }
            }
        }

        [Fact]
        public void Crash()
        {
            Enter("Classic", 100);
            Play("touch Player Nook");
            Assert.True(Get<DOTweenAnimation>("Nook").isPlaying);
            string trap = TrapPath();
            // A crash into a trap vibrates by default and sets the status to Died.
            Assert.Contains("* vibrate", Play("touch Player " + trap));
            Assert.Equal(PlayerStatus.Died, Player.status);
            Play("wait 0.3");
            // 0.3 s later the trap's colour has moved off the asserted grey and the camera is away
            // from its resting position.
            Assert.NotEqual(Rgb(45, 45, 45), (Color32)Get<SpriteRenderer>(trap).color);
            Assert.NotEqual(new Vector3(540, 960, -10), Go("MainCamera").transform.position);
            // GameOver has not loaded 0.9 s after the crash but has by 1.2 s, the wait
            // CrashToGameOver uses.
            Assert.DoesNotContain("GameOver", Play("wait 0.6"));
            Assert.Contains("scene loaded: GameOver", Play("wait 0.3"));
        }

        [Fact]
        public void CrashVibratesWhenTheSettingIsOn()
        {
            // The setting is switched on Title before the run.
            Play("press VibrateOff");
            Enter("Classic", 100);
            Assert.DoesNotContain("* vibrate", CrashToGameOver());
            // The wait after Home lets Title load. The second Classic press goes straight into the
            // run, since the hints were already seen, so the spawn setting is made after it.
            Play("press Home", "wait 1", "press VibrateOn", "press Classic");
            Get<LevelManager>("LevelManager").spawnProbability = 100;
            Play("touch Player Down");
            Assert.Contains("* vibrate", CrashToGameOver());
        }

        [Fact]
        public void CooperationStart()
        {
            IAPButton.IAPButtonStoreManager.Instance.MarkOwnedForTest("unlock_cooperation");
            Play("press Cooperation", "press Start");
            // Cooperation starts with 2D gravity pointing up.
            Assert.Equal(Vector2.up * 9.81f, Physics2D.gravity);
            Get<LevelManager>("LevelManager").spawnProbability = 100;
            Play("touch Player Down");
            CrashToGameOver();
            // After the crash, dieOf is set and the panel names P1. Retry reloads Cooperation with
            // gravity pointing down.
            Assert.True(Player.dieOf);
            Assert.Equal("P1", Get<Text>("Canvas/CooperationPanel/Line3/Value3").text);
            Assert.Contains("scene loaded: Cooperation", Play("press Retry"));
            Assert.Equal(Vector2.down * 9.81f, Physics2D.gravity);
        }

        [Fact]
        public void Versus()
        {
            IAPButton.IAPButtonStoreManager.Instance.MarkOwnedForTest("unlock_versus");
            Play("press Versus");
            // Start loads Versus plus V1 and V2 on top of it.
            string output = Play("press Start");
            Assert.Contains("scene loaded: Versus", output);
            Assert.Contains("scene loaded: V1 (additive)", output);
            Assert.Contains("scene loaded: V2 (additive)", output);

            Play("touch Player1 Up", "touch Player2 Down");
            // The landings set 2D gravity up and 3D gravity down at 9810, a thousand times 9.81.
            Assert.Equal(Vector2.up * 9.81f, Physics2D.gravity);
            Assert.Equal(Vector3.down * 9810, Physics.gravity);
            Play("press Jump1");
            Assert.False(Player1.isGrounded);
            // The two players jump in opposite directions at 1500.
            Assert.Equal(-1500, Player1.rigid.velocity.y, 0.1);
            Play("press Jump2");
            Assert.False(Player2.isGrounded);
            Assert.Equal(1500, Player2.rigid.velocity.y, 0.1);

            // Each on the other's ray (Player1's 3D ray, Player2's against the 2D box): both pushes land.
            Play("move Player2 590 1810", "wait 0.02");
            // Once Player2 is at (590, 1810), each player's velocity is reversed by the other's
            // push.
            Assert.True(Player1.rigid.velocity.y > 0);
            Assert.True(Player2.rigid.velocity.y < 0);

            // Touching the spike ends the round against P1. Retry reloads V2 last.
            Play("touch Player1 Spike", "wait 1.2");
            Assert.Equal("P1 ×\nP2 ○", Get<Text>("Canvas/Score").text);
            Assert.Contains("scene loaded: V2 (additive)", Play("press Retry"));
        }

        [Fact]
        public void Pause()
        {
            Enter("Classic");
            Play("press Pause");
            // Pause stops time, shows the panel and freezes elapsedTime even through a 1 s wait.
            // Resume restores timeScale 1.
            Assert.Equal(0, Time.timeScale);
            Assert.True(Go("Canvas/PausePanel").activeSelf);
            float elapsed = LevelManager.elaspedTime;
            Play("wait 1");
            Assert.Equal(elapsed, LevelManager.elaspedTime);
            Play("press Resume");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Go("Canvas/PausePanel").activeSelf);
        }

        [Fact]
        public void DebugOverlay()
        {
            Enter("Classic");
            Play("wait 0.1");
            string text = Get<Text>("Canvas/DebugTracker").text;
            // The overlay prints the border status, the three free-pair lists in the same order as
            // the rule facts, and ends with the level's guide and live state.
            Assert.Contains("Status: [Up, False] [Down, False] [Left, False] [Right, False]", text);
            Assert.Contains("Isolated: Up Left Right", text);
            Assert.Contains("Opposite: Left_Right", text);
            Assert.Contains("Beside: Up_Left Right_Up", text);
            Assert.EndsWith("lv1_Guide\nLive", text);
        }
    }
}
