/*
 * Drives a 3D rigidbody player along its local x axis at a tweened speed, keeping route, status
 * and landing history in static fields that Gravity3D reads to set 3D gravity. While it is alive,
 * each physics step casts four rays into 2D physics to find the object named "Player1" and trade
 * impulses with it, then applies the drive force. Border contacts rotate the body to that side and
 * raise OnLanding. Block contacts set dieOf, play the crash effect and set status to Died, and
 * FixedUpdate then loads GameOver after a little over a second.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Player2 : MonoBehaviour
{
    [Header("EVENTS")]
    public UnityEvent OnRotate;
    public UnityEvent OnLanding;
    public UnityEvent OnCrash;
    [Header("SPEED")]
    public float fullSpeed = 0;
    public float accelerationTime = 0;

    /// <summary>
    /// World travel direction along the current side; for example, "Down" with cw gives
    /// Vector2.left, and unknown names give zero.
    /// </summary>
    public static Vector2 moveDirection {
        get {
            switch (currentLanding.name) 
            {
                case "Down":
                    return route == MoveRoute.cw ? Vector2.left : Vector2.right;
                
                case "Left":
                    return route == MoveRoute.cw ? Vector2.up : Vector2.down;
                
                case "Up":
                    return route == MoveRoute.cw ? Vector2.right : Vector2.left;
                
                case "Right":
                    return route == MoveRoute.cw ? Vector2.down : Vector2.up;
                
                default:
                    return Vector2.zero;
            }
        }
    }

    [Header("EFFECTS")]
    public static MoveRoute route;
    public static PlayerStatus status;
    public static Transform currentLanding;
    public static Transform previousLanding;
    public static Transform currentBorder;
    public static Transform previousBorder;

    /// <summary>
    /// The Vector2 widens to a Vector3 with z = 0 when passed to Rigidbody.AddRelativeForce, so the
    /// push stays in the local x–y plane.
    /// </summary>
    private static Vector2 routeDirection {
        get {
            switch (route) 
            {
                case MoveRoute.cw:
                    return Vector2.left;
                
                case MoveRoute.ccw:
                    return Vector2.right;
                
                default:
                    return Vector2.zero;
            }
        }
    }

    public static float speed;
    public static bool isGrounded;
    public static int rotation;
    /// <summary>
    /// A 3D Rigidbody, so its forces use ForceMode rather than ForceMode2D.
    /// </summary>
    public static Rigidbody rigid;
    public static bool dieOf = false;
    private static float diedTime = 0.0f;
    
    private Ray[] playerRays
    {
        get
        {
            int rayLength = 50;
            // Ray origins use world offsets of 50 on x and y, while the direction is local -z.
            // With the z-only rotations that Rotate applies, local -z still points along world -z.
            Ray[] rays =
            {
                new Ray(transform.position + Vector3.left * rayLength + Vector3.up * rayLength, transform.TransformDirection(Vector3.back)),
                new Ray(transform.position + Vector3.right * rayLength + Vector3.up * rayLength, transform.TransformDirection(Vector3.back)),
                new Ray(transform.position + Vector3.left * rayLength + Vector3.down * rayLength, transform.TransformDirection(Vector3.back)),
                new Ray(transform.position + Vector3.right * rayLength + Vector3.down * rayLength, transform.TransformDirection(Vector3.back))
            };
            return rays;
        }
    }
    
    private void Awake()
    {
        dieOf = false;
        diedTime = 0f;
        // Static fields survive scene loads, so every shared value is reset here before the first
        // physics step.
        transform.rotation = default(Quaternion);
        rotation = 0;
        status = PlayerStatus.Live;
        route = MoveRoute.cw;
        isGrounded = true;
        currentLanding = transform;
        previousLanding = transform;
        currentBorder = transform;
        previousBorder = transform;
        rigid = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        switch (status)
        {
            case PlayerStatus.Live:
                
                foreach (Ray ray in playerRays)
                {
                    // Player1 is a 2D body, so the 3D ray is cast against 2D colliders.
                    RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
                    // GetRayIntersection reports a miss as a hit whose collider is null, not as a
                    // false result.
                    if (hit.collider != null)
                    {
                        if (hit.collider.name == "Player1")
                        {
                            // Player1 gains an impulse of 1.2 times its velocity, and this body
                            // loses 1.5 times its own; with unit mass a velocity of 4 here becomes
                            // -2. Several rays hitting in one step repeat this once per hit.
                            hit.rigidbody.AddForce(hit.rigidbody.velocity * 1.2f, ForceMode2D.Impulse);
                            rigid.AddForce(-rigid.velocity * 1.5f, ForceMode.Impulse);
                        }
                    }
                }
                
                Runaway(route);
                break;

            case PlayerStatus.Died:
                // Inside FixedUpdate, Time.deltaTime is the fixed step length, so the one-second
                // wait is measured in physics time.
                diedTime += Time.deltaTime;
                if (diedTime > 1.0f)
                {
                    Gameover();
                }
                break;
        }
    }

    private void OnCollisionEnter(Collision coll)
    {
        // Contacts after death are ignored so the crash sequence starts only once.
        if (status == PlayerStatus.Died) { return; }

        // The border fields move only on "Border"-tagged contacts, so other contacts keep the last
        // two sides.
        previousLanding = currentLanding;
        if (previousLanding.tag == "Border")
        {
            previousBorder = previousLanding;
        }

        currentLanding = coll.transform;
        if (currentLanding.tag == "Border")
        {
            currentBorder = currentLanding;
        }

        isGrounded = true;

        switch (currentLanding.tag)
        {
            case "Border":
                Rotate();
                OnLanding.Invoke();
                break;

            case "Block":
                // Gravity3D.InitalGravity reads dieOf to choose the starting gravity.
                dieOf = true;
                Crash();
                OnCrash.Invoke();
                break;
        }
    }

    private void Rotate()
    {
        switch (currentLanding.name)
        {
            case "Down":
                rotation = 0;
                break;
            case "Left":
                rotation = 90;
                break;
            case "Up":
                rotation = 180;
                break;
            case "Right":
                rotation = 270;
                break;
        }

        // "Right" (270) gives Euler(0, 0, -270), a turn about -z. An unknown name keeps the
        // previous rotation value.
        transform.rotation = Quaternion.Euler(Vector3.back * rotation);

        OnRotate.Invoke();
    }

    private void Runaway(MoveRoute route) 
    {
        // A new tween toward fullSpeed starts on every physics step, and the force uses speed's
        // current value.
        DOTween.To(() => speed, x => speed = x, fullSpeed, accelerationTime);

        rigid.AddRelativeForce(routeDirection * speed);
    }

    private void Crash()
    {
        if(PlayerPrefs.GetInt("Vibrate", 1) != 0)
        {
                Handheld.Vibrate();
        }

        // Only listeners added from code are removed, so Inspector-assigned OnCrash handlers still
        // run on the Invoke that follows.
        OnLanding.RemoveAllListeners();
        OnCrash.RemoveAllListeners();
        
        fullSpeed = 0.0f;
        // Clear(true) kills every tween, including the per-step speed tweens, before the crash
        // sequence is created.
        DOTween.Clear(true);

        // This line and the SpriteRenderer lookup below need those components to exist; if one is
        // missing, the lookup returns null and the call on it throws.
        GetComponentInChildren<LineRenderer>().enabled = false;

        Sequence seq = DOTween.Sequence();

        // Ten 0.1 s yoyo loops flash the hit block for 1 s, in parallel with a 1 s camera shake.
        seq.Append(currentLanding.GetComponent<SpriteRenderer>().DOColor(new Color(0.7f, 0.0f, 0.3f), 0.1f).SetLoops(10, LoopType.Yoyo));

        seq.Join(Camera.main.DOShakePosition(1f, 50f, 15, 90f, true));
        
        // Setting status to Died stops the drive force and starts the countdown to GameOver in
        // FixedUpdate.
        status = PlayerStatus.Died;
    }

    private void Gameover()
    {
        SceneManager.LoadScene("GameOver");
    }
}
