/*
 * Drives a 2D rigidbody along its local x axis at a tweened speed and tracks the tagged colliders
 * it lands on. Route, status and landing history live in static fields that GravityNor also reads,
 * so Awake resets them for each new scene. Landing on a "Border" rotates the body to that side and
 * reorders a corner table. If jPosition holds a value, that landing also turns the jump into a
 * corner-to-corner path, adds its length to accDistance and draws it with the child LineRenderer.
 * Hitting a "Block" plays a crash effect and sets status to Died, and FixedUpdate loads the
 * GameOver scene a little over a second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Player : MonoBehaviour
{
    [Header("EVENTS")]
    public UnityEvent OnRotate;
    public UnityEvent OnLanding;
    public UnityEvent OnCrash;
    public UnityEvent OnJumped;
    [Header("SPEED")]
    public float fullSpeed = 0;
    public float accelerationTime = 0;

    /// <summary>
    /// Set to 1000 in Awake and copied onto rigid2d.gravityScale on every collision this body
    /// enters while alive.
    /// </summary>
    public static float gravityScale;

    [Header("EFFECTS")]
    public Transform odometer = null;

    /// <summary>
    /// Gives the world direction of travel along the current landing; for example, "Left" with cw
    /// gives Vector2.up. A name outside the four sides, such as the player's own transform set in
    /// Awake, gives Vector2.zero.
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

    public static MoveRoute route;
    public static PlayerStatus status;
    public static Transform currentLanding;
    public static Transform previousLanding;
    public static Transform currentBorder;
    public static Transform previousBorder;

    /// <summary>
    /// Local push direction passed to AddRelativeForce: cw pushes along local -x and ccw along +x.
    /// The rotation applied by Rotate turns this push to run along the current side.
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
    public static Rigidbody2D rigid2d;
    public static bool dieOf = false;
    private static float diedTime = 0.0f;
    public static float accDistance = 0f;
    public static float movedDistancePerJump = 0f;
    /// <summary>
    /// Position at the previous fixed step, kept so AccDistance can measure each step's length.
    /// </summary>
    private Vector3 pPosition;
    private Vector3 cPosition;
    /// <summary>
    /// Public and nullable. JumpDistance acts only while it holds a value, moves it through the
    /// corners, and then sets it back to null.
    /// </summary>
    public static Vector3? jPosition;
    private Vector3? dPosition;

    private LineRenderer lineRenderer;
    private List<Vector3> lineData;

    public Transform playerJump = null;

    [Header("AccDistance Data")]
    public Transform upperL = null;
    public Transform upperR = null;
    public Transform lowerL = null;
    public Transform lowerR = null;

    /// <summary>
    /// Pairs a side's name with the corner the player reaches when running along that side in one
    /// route direction.
    /// </summary>
    private struct AccDistanceData
    {
        public string border;
        public Vector3 nookPosition;

        public AccDistanceData(string border, Vector3 nookPosition)
        {
            this.border = border;
            this.nookPosition = nookPosition;
        }
    }

    /// <summary>
    /// Four entries per route. AccDistanceDataSetter rotates them in place so the previous border's
    /// entry comes first.
    /// </summary>
    private List<AccDistanceData> accDistanceDataCw;
    private List<AccDistanceData> accDistanceDataCcw;
    
    private void Awake()
    {
        diedTime = 0f;
        // Static fields survive scene loads, so they are reset here. The landing fields start at
        // the player itself, whose name matches no side until the first real landing.
        gravityScale = 1000f;
        transform.rotation = default(Quaternion);
        rotation = 0;
        accDistance = 0;
        status = PlayerStatus.Live;
        route = MoveRoute.cw;
        isGrounded = true;
        currentLanding = transform;
        previousLanding = transform;
        currentBorder = transform;
        previousBorder = transform;
        rigid2d = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        switch (status)
        {
            case PlayerStatus.Live:
                Runaway(route);
                AccDistance();
                break;

            case PlayerStatus.Died:
                // Inside FixedUpdate, Time.deltaTime is the fixed step length, so diedTime counts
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
        if (status == PlayerStatus.Died) { return; }

        // Landing zeroes the velocity, so the drive force starts from rest on the new surface.
        rigid2d.velocity = Vector2.zero;

        // previousBorder and currentBorder change only on "Border"-tagged contacts, so landing on
        // anything else keeps the last two sides for the jump path.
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
        rigid2d.gravityScale = gravityScale;

        // Tags other than "Border" and "Block" only update the landing history above.
        switch (currentLanding.tag)
        {
            case "Border":
                Rotate();
                // The corner table has to be reordered before JumpDistance walks it, because that
                // walk starts from the previous border's entry.
                AccDistanceDataSetter();
                JumpDistance();
                OnLanding.Invoke();
                break;

            case "Block":
                // dieOf records whether the crash happened below y = 960; GravityNor.InitalGravity
                // reads it.
                dieOf = transform.position.y < 960 ? true : false;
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

        // Multiplying Vector3.back by rotation turns the body about -z, so "Left" (90) gives
        // Euler(0, 0, -90). An unknown name keeps the previous rotation value.
        transform.rotation = Quaternion.Euler(Vector3.back * rotation);

        OnRotate.Invoke();
    }

    private void Runaway(MoveRoute route) 
    {
        // A new tween toward fullSpeed over accelerationTime is started on every physics step, and
        // the force below uses whatever value speed holds at that moment.
        DOTween.To(() => speed, x => speed = x, fullSpeed, accelerationTime);

        rigid2d.AddRelativeForce(routeDirection * speed);
    }

    private void Crash()
    {
        if(PlayerPrefs.GetInt("Vibrate", 1) != 0)
        {
            Handheld.Vibrate();
        }

        // RemoveAllListeners drops only listeners added from code, so handlers assigned in the
        // Inspector still run on the OnCrash.Invoke that follows Crash.
        OnLanding.RemoveAllListeners();
        OnCrash.RemoveAllListeners();

        fullSpeed = 0.0f;
        // Clear(true) kills every tween, including the per-step speed tweens, before the crash
        // sequence is built.
        DOTween.Clear(true);

        GetComponentInChildren<LineRenderer>().enabled = false;

        Sequence seq = DOTween.Sequence();

        // The hit block flashes in ten yoyo loops of 0.1 s each, 1 s in total, while the camera
        // shakes for 1 s in parallel. This matches the one-second wait in FixedUpdate.
        seq.Append(currentLanding.GetComponent<SpriteRenderer>().DOColor(new Color(0.7f, 0.0f, 0.3f), 0.1f).SetLoops(10, LoopType.Yoyo));

        seq.Join(Camera.main.DOShakePosition(1f, 50f, 15, 90f, true));
        
        status = PlayerStatus.Died;
    }

    private void Gameover()
    {
        SceneManager.LoadScene("GameOver");
    }

    /// <summary>
    /// Corner positions are read once here, so moving the corner transforms later does not change
    /// the tables.
    /// </summary>
    private void Start()
    {
        lineRenderer = transform.GetComponentInChildren<LineRenderer>();

        lineData = new List<Vector3>();

        pPosition = transform.position;

        jPosition = null;

        // Each side is paired with the corner reached when moving as moveDirection gives for cw;
        // for example, along "Up" the player moves right and ends at upperR.
        accDistanceDataCw = new List<AccDistanceData>();
        accDistanceDataCw.Add(new AccDistanceData("Up", upperR.position));
        accDistanceDataCw.Add(new AccDistanceData("Right", lowerR.position));
        accDistanceDataCw.Add(new AccDistanceData("Down", lowerL.position));
        accDistanceDataCw.Add(new AccDistanceData("Left", upperL.position));

        // For ccw the direction reverses: along "Up" the player moves left and ends at upperL.
        accDistanceDataCcw = new List<AccDistanceData>();
        accDistanceDataCcw.Add(new AccDistanceData("Up", upperL.position));
        accDistanceDataCcw.Add(new AccDistanceData("Left", lowerL.position));
        accDistanceDataCcw.Add(new AccDistanceData("Down", lowerR.position));
        accDistanceDataCcw.Add(new AccDistanceData("Right", upperR.position));
    }

    /// <summary>
    /// Builds the jump path from jPosition through the corners to the landing point. Example: with
    /// cw, a table rotated to Down, Left, Up, Right, and a landing on Up, the path runs jPosition →
    /// lowerL → upperL → landing and sums three segments. Landing back on the previous border gives
    /// one straight segment.
    /// </summary>
    private void JumpDistance()
    {
        if(jPosition != null)
        {
            movedDistancePerJump = 0;

            dPosition = transform.position;

            lineData.Clear();

            lineData.Add((Vector3)jPosition);

            foreach(AccDistanceData accDistanceData in route == MoveRoute.cw ? accDistanceDataCw : accDistanceDataCcw) 
            {
                // If currentBorder matches no entry, all four corners are added and the landing
                // point is left out of both the sum and the line.
                if(accDistanceData.border == currentBorder.name) 
                {
                    movedDistancePerJump += Vector3.Distance((Vector3)jPosition, (Vector3)dPosition);
                    lineData.Add((Vector3)dPosition);
                    break;
                }
                else 
                {
                    // jPosition advances to each corner, so the next segment is measured from
                    // there.
                    movedDistancePerJump += Vector3.Distance((Vector3)jPosition, accDistanceData.nookPosition);
                    jPosition = accDistanceData.nookPosition;
                    lineData.Add(accDistanceData.nookPosition);
                }
            }

            accDistance += movedDistancePerJump;

            jPosition = null;

            OnJumped.Invoke();
            JumpAnimation();
        }
    }

    /// <summary>
    /// Adds the straight distance moved since the last fixed step while isGrounded is true.
    /// pPosition is refreshed either way, so movement while not grounded is dropped rather than
    /// added later.
    /// </summary>
    private void AccDistance()
    {
        cPosition = transform.position;

        if(isGrounded) 
        {
            var distance = Vector3.Distance(cPosition, pPosition);

            if(distance > 0) 
            {
                accDistance += distance;
            }
        }           
        pPosition = transform.position;
    }

    private void JumpAnimation()
    {
        playerJump.position = transform.position;
        playerJump.rotation = transform.rotation;
        
        TextMesh textMesh = playerJump.GetComponent<TextMesh>();

        if(GameInfo.Instance.lastPlayedMode == "Speed")
        {
            textMesh.text = PlayerController.jumpCount.ToString();
        }
        else 
        {
            // Convert.ToInt16 rounds to the nearest whole number, so 123.6 shows as 124. It throws
            // OverflowException for values outside the Int16 range.
            textMesh.text = Convert.ToInt16(movedDistancePerJump).ToString();
        }
        
        // Because of From, the text tweens from empty up to the number over 1 s.
        DOTween
            .To(() => textMesh.text, x => textMesh.text = x, string.Empty, 1.0f)
            .From();

        lineRenderer.positionCount = lineData.Count;

        lineRenderer.SetPositions(lineData.ToArray());

        // From also fades the line's end colour from alpha 1 back to its set alpha over 1.5 s.
        DOTween
            .ToAlpha(() => lineRenderer.endColor, x => lineRenderer.endColor = x, 1.0f, 1.5f)
            .From();
    }

    /// <summary>
    /// Rotates the current route's table in place so the previousBorder entry comes first. Example:
    /// cw [Up, Right, Down, Left] with previousBorder "Down" appends Up and Right to make six
    /// entries, then removes the first two, leaving [Down, Left, Up, Right]. If nothing matches,
    /// all four are appended and then removed, so the order stays the same.
    /// </summary>
    public void AccDistanceDataSetter()
    {
        List<AccDistanceData> accDistanceData = route == MoveRoute.cw ? accDistanceDataCw : accDistanceDataCcw;

        // Appended entries land after index 3, so the entries 0 to 3 read here are still the
        // originals.
        for(int i = 0; i < 4; i++) 
        {
            if (accDistanceData[i].border == previousBorder.name) 
            {
                break;
            }
            else 
            {
                accDistanceData.Add(accDistanceData[i]);
            }
        }

        int dumpCount = accDistanceData.Count - 4;

        accDistanceData.RemoveRange(0, dumpCount);
    }
}
