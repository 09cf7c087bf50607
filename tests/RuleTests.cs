// The rules the jobs rest on: free borders, trap placement, a jump's corner path, Cooperation halves.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each fact starts from GameTest's reset engine with Random seeded to 1, so the trap counts
    /// and positions asserted here follow from that seed.
    /// </summary>
    public class RuleTests : GameTest
    {
        // Classic with only one trap type in the first level's pool; the landing on Down spawns it.
        private Trap[] SpawnOnly(TrapType type)
        {
            Play("press Classic", "press Start");
            LevelManager levels = Get<LevelManager>("LevelManager");
            // Probability 100 makes the next landing spawn a trap. Clearing lv1Traps before adding
            // one type leaves a pool of just that type. All of this has to happen after Start and
            // before the landing, because the landing is what spawns.
            levels.spawnProbability = 100;
            levels.lv1Traps.Clear();
            levels.lv1Traps.Add(type);
            Play("touch Player Down");
            return Go("Traps").GetComponentsInChildren<Trap>();
        }

        [Fact]
        public void FreeBorderPairs()
        {
            Enter("Classic");
            // With the runner on Down, the other three borders are free. The lists give every free
            // border, each free pair that meets at a corner, and each free pair that faces across
            // the screen.
            Assert.Equal(new[] { "Up", "Left", "Right" }, ScreenBorder.isolatedActivity);
            Assert.Equal(new Dictionary<string, string> { { "Up", "Left" }, { "Right", "Up" } }, ScreenBorder.besideActivity);
            Assert.Equal(new Dictionary<string, string> { { "Left", "Right" } }, ScreenBorder.oppositeActivity);

            // Marking Left taken removes it from every list. Up–Left and Left–Right disappear, so
            // Right–Up is the only beside pair and no opposite pair is left.
            ScreenBorder.status["Left"] = true;
            Assert.Equal(new[] { "Up", "Right" }, ScreenBorder.isolatedActivity);
            Assert.Equal(new Dictionary<string, string> { { "Right", "Up" } }, ScreenBorder.besideActivity);
            Assert.Empty(ScreenBorder.oppositeActivity);
        }

        [Fact]
        public void ExtremeTrapsRunInARow()
        {
            // One to three; this seed gives more than one, so the spacing is seen.
            Trap[] traps = SpawnOnly(TrapType.Extreme);
            Assert.InRange(traps.Length, 2, 3);
            Assert.Single(traps.Select(t => t.transform.parent.name).Distinct());
            bool upDown = traps[0].transform.parent.name == "Up" || traps[0].transform.parent.name == "Down";
            for (int i = 0; i < traps.Length; i++)
            {
                // Each size lies between 140 and 159.
                Assert.InRange(traps[i].size, 140, 159);
                if (i > 0)
                {
                    // Consecutive traps are exactly one previous size apart along the border's own
                    // axis: x on Up and Down, y on Left and Right. A 150 trap at x 200, for
                    // example, puts the next at 350 or 50.
                    float step = upDown ? traps[i].pos.x - traps[i - 1].pos.x : traps[i].pos.y - traps[i - 1].pos.y;
                    Assert.Equal(traps[i - 1].size, Math.Abs(step), 0.01);
                }
            }
        }

        [Fact]
        public void NookTrapAtACornerEnd()
        {
            Trap trap = SpawnOnly(TrapType.Nook).Single();
            Assert.Equal("Up", trap.transform.parent.name);
            Assert.Equal(280, trap.size);
            // A 280-wide trap centred against either end of the 1080-wide top border sits at 280/2
            // = 140 or 1080 − 140 = 940.
            Assert.Contains(trap.pos.x, new[] { 140f, 940f });
            Assert.Equal(1920, trap.pos.y);
            // A nook trap lists the borders around its corner, and exactly two of them end up
            // marked taken.
            Assert.Equal(2, trap.spawnBorders.Count(b => ScreenBorder.status[b]));
        }

        [Fact]
        public void AntigravityTrapAtTheCentreOfAnOppositePair()
        {
            Trap trap = SpawnOnly(TrapType.Antigravity).Single();
            Assert.Equal(new[] { "Left", "Right" }, trap.spawnBorders);
            // The trap sits on x 0 for Left or x 1080 for Right, at y 960, halfway up the 1920
            // height. Both borders of the pair are marked taken.
            Assert.Equal(new Vector2(trap.transform.parent.name == "Left" ? 0 : 1080, 960), trap.pos);
            Assert.True(ScreenBorder.status["Left"] && ScreenBorder.status["Right"]);
        }

        // Clockwise from Down to Up the jump passes lowerL and upperL.
        [Fact]
        public void JumpDistanceThroughSkippedCorners()
        {
            Enter("Classic");
            // Tap leaves Down at (540, 60). The move puts the runner at (300, 1920) on Up, and the
            // touch lands it there.
            Play("press Tap", "move Player 300 1920", "wait 0.1", "touch Player Up");
            Vector3 lowerL = Go("lowerL").transform.position, upperL = Go("upperL").transform.position;
            Vector3 jump = new Vector3(540, 60), landing = new Vector3(300, 1920);
            // The expected length runs through the two skipped corners as three straight segments,
            // not as the direct line from take-off to landing.
            float expected = Vector3.Distance(jump, lowerL) + Vector3.Distance(lowerL, upperL) + Vector3.Distance(upperL, landing);
            Assert.Equal(expected, Player.movedDistancePerJump, 0.01);
            Assert.Equal(expected, Player.accDistance, 0.01);
            LineRenderer line = Get<LineRenderer>("Player/Line");
            // The player's line holds the same four points in path order.
            Assert.Equal(new[] { jump, lowerL, upperL, landing }, Enumerable.Range(0, line.positionCount).Select(line.GetPosition));
            // After the jump's display time, accDistance still equals the jump length, so it is
            // counted once. The label shows Convert.ToInt16's rounding of it.
            Play("wait 1.1");
            Assert.Equal(expected, Player.accDistance, 0.01);
            Assert.Equal(Convert.ToInt16(expected).ToString(), Get<TextMesh>("PlayerJump").text);
            // This comment means the path is longer than 1850, the top threshold below.
            Assert.Equal("MAKE ME CRAZY", Get<UnityEngine.UI.Text>("Canvas/UIJumpScore/Comment").text);
        }

        // Each comment is a lower bound of a longer jump.
        [Fact]
        public void JumpCommentThresholds()
        {
            Enter("Classic");
            UIJumpScore jumpScore = Get<UIJumpScore>("Canvas/UIJumpScore");
            // Each pair straddles a boundary. 300 gives no comment and 301 AMBITIOUS, 1100 is
            // still AMBITIOUS and 1101 INCREDIBLE. A value exactly on a boundary gets the lower
            // comment.
            var cases = new (float distance, string comment)[]
            {
                (300, ""), (301, "AMBITIOUS"), (1100, "AMBITIOUS"), (1101, "INCREDIBLE"), (1850, "INCREDIBLE"), (1851, "MAKE ME CRAZY"),
            };
            foreach (var (distance, comment) in cases)
            {
                // Setting the static directly lets JumpScore be checked without flying the
                // distance.
                Player.movedDistancePerJump = distance;
                jumpScore.JumpScore();
                Assert.Equal(comment, jumpScore.target.text);
            }
        }

        [Fact]
        public void CooperationZonesJumpTheirOwnHalf()
        {
            // Cooperation must be owned before its mode can be entered.
            IAPButton.IAPButtonStoreManager.Instance.MarkOwnedForTest("unlock_cooperation");
            Enter("Cooperation");
            // On Down, only the lower zone jumps. After landing on Up at (540, 1860), only the
            // upper zone jumps. A zone works just for the half where the runner is.
            Play("press Upper");
            Assert.Equal(0, PlayerController.jumpCount);
            Play("press Lower");
            Assert.Equal(1, PlayerController.jumpCount);
            Play("move Player 540 1860", "touch Player Up", "press Lower");
            Assert.Equal(1, PlayerController.jumpCount);
            Play("press Upper");
            Assert.Equal(2, PlayerController.jumpCount);
        }
    }
}
