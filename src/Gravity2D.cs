/*
 * Points 2D physics gravity toward one border of the screen. Start builds the four gravity
 * vectors, each of magnitude 9.81. ChangeGravity turns gravity toward the border Player1 is
 * currently landed on. InitalGravity sets the starting direction for a run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gravity2D : MonoBehaviour
{
    /// <summary>
    /// These statics stay zero vectors until a Start call fills them, so gravity set before then is
    /// zero.
    /// </summary>
    private static float gValue;

    private static Vector2 gUp;
    private static Vector2 gDown;
    private static Vector2 gLeft;
    private static Vector2 gRight;

    void Start()
    {
        gValue = 9.81f;
        gUp = Vector2.up * gValue;
        gDown = Vector2.down * gValue;
        gLeft = Vector2.left * gValue;
        gRight = Vector2.right * gValue;
    }

    public void ChangeGravity()
    {
        if (Player1.status == PlayerStatus.Live)
        {
            // A landing object named "Top" is treated as "Left".
            string currentLanding = (Player1.currentLanding.name == "Top") ? "Left" : Player1.currentLanding.name;
            // Names other than the four directions leave the current gravity unchanged.
            switch (currentLanding)
            {
                case "Up":
                    Physics2D.gravity = gUp;
                    break;
                case "Down":
                    Physics2D.gravity = gDown;
                    break;
                case "Left":
                    Physics2D.gravity = gLeft;
                    break;
                case "Right":
                    Physics2D.gravity = gRight;
                    break;
            }
        }
    }

    public void InitalGravity()
    {
        // In Versus gravity starts upward unless Player1.dieOf is set; every other case starts
        // downward.
        if (!Player1.dieOf && GameInfo.Instance.lastPlayedMode == "Versus")
        {
            Physics2D.gravity = gUp;
        }
        else
        {
            Physics2D.gravity = gDown;
        }
    }
}
