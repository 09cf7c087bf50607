/*
 * Moves a 2D rigidbody player along the sides it lands on and shares its route, status and landing
 * history through static fields. While it is alive, each physics step casts four rays into 3D
 * physics to trade impulses with an object named "Player2", then applies its own drive force.
 * Landing on a "Border" rotates it to that side. Hitting a "Block" sets dieOf, plays the crash
 * effect and sets status to Died, after which FixedUpdate loads GameOver a little over a second
 * later.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Player1 : MonoBehaviour
{
    [Header("EVENTS")]
    public UnityEvent OnRotate;
    public UnityEvent OnLanding;
    public UnityEvent OnCrash;
    [Header("SPEED")]
    public float fullSpeed = 0;
    public float accelerationTime = 0;

    /// <summary>
    /// World travel direction along the current side; for example, "Right" with ccw gives
    /// Vector2.up. Unknown names, including the player's own transform before the first landing,
    /// give zero.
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
    /// Local push direction for AddRelativeForce: cw pushes along local -x and ccw along +x. The
    /// body's rotation turns the push to run along the current side.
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
    public static Rigidbody2D rigid;
    public static bool dieOf = false;
    private static float diedTime = 0.0f;

    /// <summary>
    /// Four rays start at the diagonal corners, offset 50 world units on x and y, and all point
    /// along world -z whatever the body's rotation. A new array is built on every read.
    /// </summary>
    private Ray[] playerRays
    {
        get
        {
            int rayLength = 50;
            Ray[] rays =
            {
                new Ray(transform.position + Vector3.left * rayLength + Vector3.up * rayLength, Vector3.back),
                new Ray(transform.position + Vector3.right * rayLength + Vector3.up * rayLength, Vector3.back),
                new Ray(transform.position + Vector3.left * rayLength + Vector3.down * rayLength, Vector3.back),
                new Ray(transform.position + Vector3.right * rayLength + Vector3.down * rayLength, Vector3.back)
            };
            return rays;
        }
    }
    
    private void Awake()
    {
        // Static fields survive scene loads, so they are reset here. The landing fields start at
        // the player itself, which matches no side name.
        dieOf = false;
        diedTime = 0f;
        transform.rotation = default(Quaternion);
        rotation = 0;
        status = PlayerStatus.Live;
        route = MoveRoute.cw;
        isGrounded = true;
        currentLanding = transform;
        previousLanding = transform;
        currentBorder = transform;
        previousBorder = transform;
        rigid = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        switch (status)
        {
            case PlayerStatus.Live:
                
                foreach (Ray ray in playerRays)
                {
                    // Physics.Raycast only tests 3D colliders, with no distance limit here, so it
                    // can find a 3D body such as Player2 but not a 2D one.
                    if (Physics.Raycast(ray, out RaycastHit hit))
                    {
                        if (hit.collider.name == "Player2")
                        {
                            // The hit body gets an impulse of 1.2 times its own velocity, speeding
                            // it along its motion. This body gets 1.5 times its velocity
                            // backwards, so with unit mass a velocity of 10 becomes -5. If several
                            // rays hit in one step, this is applied once per hit.
                            hit.rigidbody.AddForce(hit.rigidbody.velocity * 1.2f, ForceMode.Impulse);
                            rigid.AddForce(-rigid.velocity * 1.5f, ForceMode2D.Impulse);
                        }
                    }
                }
                
                Runaway(route);
                break;

            case PlayerStatus.Died:
                // Inside FixedUpdate, Time.deltaTime is the fixed step length, so diedTime tracks
                // physics time.
                diedTime += Time.deltaTime;
                if (diedTime > 1.0f)
                {
                    Gameover();
                }
                break;
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Contacts after death are ignored so the crash runs once.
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
                // Any Block contact sets dieOf here, whatever the position.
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

        // The body turns about -z, so "Up" (180) gives Euler(0, 0, -180). An unknown name keeps
        // the old rotation value.
        transform.rotation = Quaternion.Euler(Vector3.back * rotation);

        OnRotate.Invoke();
    }

    private void Runaway(MoveRoute route) 
    {
        // A fresh tween toward fullSpeed over accelerationTime starts on every physics step, and
        // the force below uses speed as it stands.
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
        // fire on the Invoke that runs after Crash returns.
        OnLanding.RemoveAllListeners();
        OnCrash.RemoveAllListeners();
        
        fullSpeed = 0.0f;
        // Clear(true) kills every tween, including Runaway's speed tweens, before the crash
        // sequence is built.
        DOTween.Clear(true);

        GetComponentInChildren<LineRenderer>().enabled = false;

        Sequence seq = DOTween.Sequence();

        // Ten 0.1 s yoyo loops give a 1 s flash of the hit block, joined with a 1 s camera shake.
        seq.Append(currentLanding.GetComponent<SpriteRenderer>().DOColor(new Color(0.7f, 0.0f, 0.3f), 0.1f).SetLoops(10, LoopType.Yoyo));

        seq.Join(Camera.main.DOShakePosition(1f, 50f, 15, 90f, true));
        
        // With status Died, FixedUpdate stops the drive and counts toward GameOver.
        status = PlayerStatus.Died;
    }

    private void Gameover()
    {
        SceneManager.LoadScene("GameOver");
    }
}
