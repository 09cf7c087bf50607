/*
 * Sets 3D physics gravity to one of four axis-aligned vectors of magnitude 9810. ChangeGravity
 * picks the vector from the name of the surface Player2 last landed on, and InitalGravity picks it
 * from the game mode and Player2.dieOf. When a Vector2 is assigned to Physics.gravity it widens to
 * a Vector3 with z = 0.
 */
using UnityEngine;

public class Gravity3D : MonoBehaviour
{
    private static float gValue;
    private static Vector2 gUp;
    private static Vector2 gDown;
    private static Vector2 gLeft;
    private static Vector2 gRight;

    void Start()
    {
        // The vectors are static and are filled only here. Until this Start runs they hold the
        // zero vector, so calling ChangeGravity or InitalGravity earlier sets zero gravity.
        gValue = 9810.0f;
        gUp = Vector2.up * gValue;
        gDown = Vector2.down * gValue;
        gLeft = Vector2.left * gValue;
        gRight = Vector2.right * gValue;
    }

    public void ChangeGravity()
    {
        if (Player2.status == PlayerStatus.Live)
        {
            // A landing named "Top" is handled like "Left". A name that matches no case leaves
            // gravity as it was.
            switch (Player2.currentLanding.name == "Top" ? "Left" : Player2.currentLanding.name)
            {
                case "Up":
                    Physics.gravity = gUp;
                    break;
                case "Down":
                    Physics.gravity = gDown;
                    break;
                case "Left":
                    Physics.gravity = gLeft;
                    break;
                case "Right":
                    Physics.gravity = gRight;
                    break;
            }
        }
    }

    public void InitalGravity()
    {
        // Gravity points down only in "Versus" mode while Player2.dieOf is false; in every other
        // case it points up.
        if (!Player2.dieOf && GameInfo.Instance.lastPlayedMode == "Versus")
        {
            Physics.gravity = gDown;
        }
        else
        {
            Physics.gravity = gUp;
        }
    }
}
