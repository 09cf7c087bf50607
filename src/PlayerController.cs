using UnityEngine;
using DG.Tweening;

/// <summary>
/// Handles taps: Jump for the Upper and Lower zones, and hold-to-charge for any other position
/// string.
/// </summary>
public class PlayerController : MonoBehaviour {

    //----Ability----
    [Header("Ability")]
    public Vector2 normalJumpDirection;
    public Vector2 superJumpDirection;
    public float holdTime;
    private float tapTime;

    //----Animation----
    [Header("Animation")]
    public DOTweenAnimation tween;

    //----Private----
    private float tapDown; //耼⻌瘍瓏桶瘍
    private float tapUp; //耼⻌瘍瓏桶瘍
    /// <summary>
    /// Per controller, so each one flips its normalJumpDirection once for the clockwise route.
    /// </summary>
    private bool isFixed; //⻌糭窒楀⻌瘍瓏桶耋窗
    public static int jumpCount; //⻌瘍瓏桶耋窗

    void Start()
    {
        jumpCount = 0;
    }

    //⻌⻌mdz
    public void Jump()
    {
        if (Player.isGrounded)
        {
            //脦圕堰薠瘋葈伺２

            //⻌脦脸堰薠瘋葈伺
            if (Player.route == MoveRoute.cw && !isFixed)
            {
                normalJumpDirection = new Vector2(-normalJumpDirection.x, normalJumpDirection.y);
                isFixed = true;
            }

            //脻⻌峎⻌mdz
            Player.rigid2d.gravityScale = Player.gravityScale;
            Player.rigid2d.AddRelativeForce(normalJumpDirection, ForceMode2D.Impulse);

            //砼升瘍瓏桶
            jumpCount++;

            //应参計脻耔摒摒
            Player.isGrounded = false;
            // Take-off position, recorded so that distance per jump can be measured from here.
            Player.jPosition = transform.position;
        }
    }

    //⻌桶浐⻌mdz
    public void NormalJump()
    {
        if (Player.isGrounded)
        {
            //脦圕堰薠瘋葈伺２

            //⻌脦脸堰薠瘋葈伺
            if (Player.route == MoveRoute.cw && !isFixed)
            {
                normalJumpDirection = new Vector2(-normalJumpDirection.x, normalJumpDirection.y);
                isFixed = true;
            }

            //脻⻌桶浐⻌mdz
            Player.rigid2d.gravityScale = Player.gravityScale;
            // Longer taps push further: with tapTime 0.2 the impulse gains 4 in x and 100 in y
            // over the base direction.
            Vector2 normalJumpTap = new Vector2(normalJumpDirection.x + 20 * tapTime,
                                                normalJumpDirection.y + 500 * tapTime);
            Player.rigid2d.AddRelativeForce(normalJumpTap, ForceMode2D.Impulse);

            //砼升瘍瓏桶
            jumpCount++;

            //应参 bool
            Player.isGrounded = false;
            Player.jPosition = transform.position;
        }
    }

    //桶浐⻌mdz
    public void SuperJump()
    {
        if (Player.isGrounded)
        {
            //脦璎炵圕堰薠瘋葈伺２

            //脻⻌璎炵路廱⻌mdz
            Player.rigid2d.gravityScale = 0f;
            Player.rigid2d.AddRelativeForce(superJumpDirection, ForceMode2D.Impulse);

            //砼升瘍瓏桶
            jumpCount++;

            //应参 bool
            Player.isGrounded = false;
            Player.jPosition = transform.position;
        }
    }

    //眻⻌痺⻌⻌mdzㄩ⻌璪
    public void TapDown(string position)
    {
        switch (position)
        {
            case "Upper":
                // The screen splits at y 960; a tap only jumps the player on its own half.
                if (transform.position.y > 960) Jump();
                break;
            case "Lower":
                if (transform.position.y < 960) Jump();
                break;
            // Any other position string starts a hold, timed from tapDown and paired with the
            // default case in TapUp.
            default:
                tapDown = Time.time;
                tween.DOPlayById("Hold"); //⻌泄痺撍э蚔憳
                break;
        }
    }

    //眻⻌瘍瓏桶⻌mdzㄩ⻌璪
    public void TapUp(string position)
    {
        switch (position)
        {
            case "Upper":
                if (transform.position.y > 960) Jump();
                break;
            case "Lower":
                if (transform.position.y < 960) Jump();
                break;
            default:
                tapUp = Time.time;
                // The hold lasts from tapDown to now; longer than holdTime gives a super jump,
                // otherwise a charged normal jump.
                tapTime = tapUp - tapDown;
                if (tapTime > holdTime) SuperJump(); //⻌遲脲
                else NormalJump(); //⻌遲脲
                // Pause then rewind puts the hold animation back at its first frame for the next
                // press.
                tween.DOPause();
                tween.DORewind();
                break;
        }
    }

}
