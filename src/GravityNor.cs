/*
 * Sets 2D physics gravity to one of four axis-aligned vectors of magnitude 9.81, following the
 * side the Player object last landed on. ChangeGravity does nothing unless Player is Live.
 * InitalGravity chooses between up and down from the game mode and Player.dieOf.
 */
using UnityEngine;

public class GravityNor : MonoBehaviour
{
    private static float gValue;
    private static Vector2 gUp;
    private static Vector2 gDown;
    private static Vector2 gLeft;
    private static Vector2 gRight;
    
    void Start()
    {
        // The static vectors stay at zero until this Start runs, so any gravity assigned before
        // then would be zero.
        gValue = 9.81f;
        gUp = Vector2.up * gValue;
        gDown = Vector2.down * gValue;
        gLeft = Vector2.left * gValue;
        gRight = Vector2.right * gValue;
    }
    
    public void ChangeGravity(){
        if (Player.status == PlayerStatus.Live) 
        {
            // "Top" is treated as "Left". Landing names outside the four cases keep the current
            // gravity.
            switch(Player.currentLanding.name=="Top" ? "Left" : Player.currentLanding.name) 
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
            };
        }
    }

    public void InitalGravity()
    {
        // Gravity points up only in "Cooperation" mode while Player.dieOf is false; otherwise it
        // points down.
        if (!Player.dieOf && GameInfo.Instance.lastPlayedMode == "Cooperation")
        {
            Physics2D.gravity = gUp;
        }
        else
        {
            Physics2D.gravity = gDown;
        }
    }
}
