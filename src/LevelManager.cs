/*
 * Drives level progression and trap spawning during a run. Start fills static tables: the trap
 * list for each level, each level's end time and a configuration for each trap type. Update
 * advances the level as time passes and fades the background. Each TrapManager call rolls against
 * spawnProbability; GetSpawnBorders then picks a trap type and free borders, and TrapInstantiate
 * builds the batch, sizing each trap before placing it. The picked trap, the picked borders and
 * the level live in statics shared by these steps, so GetSpawnBorders must run before
 * TrapInstantiate, InitialSize and InitialPosition.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// The children of trapsNode must be named "Up", "Down", "Left" and "Right". Spawned traps are
    /// parented under them, and InitialPosition reads the parent's name.
    /// </summary>
    public Transform trapsNode;
    public Transform background;

    /// <summary>
    /// Percent chance that a TrapManager call spawns anything: 0 never spawns, and 100 or more
    /// always tries.
    /// </summary>
    public uint spawnProbability;

    /// <summary>
    /// Prefabs that Start copies into the trapsData configurations, so they must be assigned before
    /// Start runs.
    /// </summary>
    public GameObject triangle;
    public GameObject square;
    public GameObject rectangle;
    public GameObject trapezium;
    public GameObject diamond;
    public GameObject cross;
    public GameObject hexagon;

    /// <summary>
    /// Trap types allowed in each level. Each list reached in play must hold at least one type,
    /// because pickTrap indexes into it.
    /// </summary>
    public List<TrapType> lv1Traps;
    public List<TrapType> lv2Traps;
    public List<TrapType> lv3Traps;
    public List<TrapType> lv4Traps;
    public List<TrapType> lv5Traps;

    /// <summary>
    /// Static copy in level order, so the level's integer value indexes it directly.
    /// </summary>
    public static List<TrapType>[] levelTraps;

    /// <summary>
    /// The current level. Its integer value indexes levelTraps, and that value plus one indexes
    /// levelTime.
    /// </summary>
    public static Level level;
    /// <summary>
    /// Result of the last GetSpawnBorders call, either one border or a pair. It is handed to every
    /// spawned trap as spawnBorders.
    /// </summary>
    public static List<string> pickedBorders;
    /// <summary>
    /// Set only by GetSpawnBorders. It is read by TrapInstantiate, InitialPosition and InitialSize
    /// during the same spawn.
    /// </summary>
    static TrapType pickedTrap;
    public static Dictionary<TrapType, TrapConfigration> trapsData;
    public static float[] levelTime;
    /// <summary>
    /// Seconds since this manager started. ScoreManager reads it when a run ends.
    /// </summary>
    public static float elaspedTime;

    /// <summary>
    /// Draws uniformly from the current level's list. Each read draws again, so GetSpawnBorders
    /// reads it once and stores the result in pickedTrap.
    /// </summary>
    static TrapType pickTrap
    {
        get
        {
            var traplist = LevelManager.levelTraps[(int)level];
            return traplist[Random.Range(0, traplist.Count)];
        }
    }

    void Start()
    {
        // Each Start resets the level, the clock and every table, so a new run begins at the first
        // level.
        level = Level.lv1_Guide;
        elaspedTime = 0;
        // Entry i+1 is when level i ends: 10, 25, 45 and 70 seconds. The last entry is infinity,
        // so the final level never advances and level never indexes past the five trap lists.
        levelTime = new float[] { 0, 10.0f, 25.0f, 45.0f, 70.0f, float.PositiveInfinity };
        levelTraps = new List<TrapType>[] { lv1Traps, lv2Traps, lv3Traps, lv4Traps, lv5Traps };
        #region Set up TrapsData
        // Each entry gives a count range, a border relation, a placement rule and candidate
        // prefabs. Dictionary.Add throws on a repeated key, so each TrapType may appear only once.
        trapsData = new Dictionary<TrapType, TrapConfigration>();
        trapsData.Add(
            TrapType.Trick,
            new TrapConfigration(
                new Vector2Int(1, 1),
                BorderRelation.Isolated,
                TrapPosition.Nolimit,
                new[] { diamond }
            )
        );
        trapsData.Add(
            TrapType.Regular,
            new TrapConfigration(
                new Vector2Int(1, 1),
                BorderRelation.Isolated,
                TrapPosition.Nolimit,
                new[] { trapezium }
            )
        );
        trapsData.Add(
            TrapType.Nook,
            new TrapConfigration(
                new Vector2Int(1, 1),
                BorderRelation.Beside,
                TrapPosition.Nook,
                new[] { square }
            )
        );
        // Extreme spawns 1 to 3 triangles in a row on a single isolated border; Range(1, 4)
        // excludes 4.
        trapsData.Add(
            TrapType.Extreme,
            new TrapConfigration(
                new Vector2Int(1, 4),
                BorderRelation.Isolated,
                TrapPosition.Continuity,
                new[] { triangle }
            )
        );
        // ExtremePlus spawns exactly 2 hexagons in a row, because equal Range bounds return that
        // value.
        trapsData.Add(
            TrapType.ExtremePlus,
            new TrapConfigration(
                new Vector2Int(2, 2),
                BorderRelation.Beside,
                TrapPosition.Continuity,
                new[] { hexagon }
            )
        );
        trapsData.Add(
            TrapType.Antigravity,
            new TrapConfigration(
                new Vector2Int(1, 1),
                BorderRelation.Opposite,
                TrapPosition.Center,
                new[] { rectangle }
            )
        );
        // Traverse picks one prefab per batch, either diamond or cross, and spawns 1 to 3 in a
        // row.
        trapsData.Add(
            TrapType.Traverse,
            new TrapConfigration(
                new Vector2Int(1, 4),
                BorderRelation.Opposite,
                TrapPosition.Continuity,
                new[] { diamond, cross }
            )
        );
        trapsData.Add(
            TrapType.TraversePlus,
            new TrapConfigration(
                new Vector2Int(1, 1),
                BorderRelation.Opposite,
                TrapPosition.Nolimit,
                new[] { rectangle }
            )
        );
        trapsData.Add(
            TrapType.Move,
            new TrapConfigration(
                new Vector2Int(1, 1),
                BorderRelation.Beside,
                TrapPosition.Nook,
                new[] { diamond }
            )
        );
        #endregion
    }

    void Update()
    {
        // Uses scaled delta time, so the clock stops while the time scale is zero.
        elaspedTime += Time.deltaTime;
        // For example, at level value 0 the check compares the clock with 10.0. Once the clock
        // passes it, the background fades and the level becomes 1, and the next threshold is 25.0.
        if (elaspedTime > levelTime[(int)level + 1])
        {
            // Called with the level being left, so the colour in the lv1_Guide case appears as the
            // first level ends.
            ChangeBackground(level);
            level++;
        }
    }

    void ChangeBackground(Level level)
    {
        switch (level)
        {
            case Level.lv1_Guide:
                // Each case fades the background sprite to its colour over 2 seconds.
                // DOBlendableColor lets overlapping colour tweens combine rather than override
                // each other.
                background.GetComponent<SpriteRenderer>().DOBlendableColor(new Color32(242, 116, 33, 255), 2.0f);
                break;
            case Level.Lv2_HaveATry:
                background.GetComponent<SpriteRenderer>().DOBlendableColor(new Color32(255, 224, 11, 255), 2.0f);
                break;
            case Level.Lv3_BeCareful:
                background.GetComponent<SpriteRenderer>().DOBlendableColor(new Color32(189, 214, 59, 255), 2.0f);
                break;
            case Level.Lv4_RushHour:
                background.GetComponent<SpriteRenderer>().DOBlendableColor(new Color32(31, 138, 113, 255), 2.0f);
                break;
            case Level.Lv5_IntoHell:
                background.GetComponent<SpriteRenderer>().DOBlendableColor(new Color32(1, 67, 88, 255), 2.0f);
                break;
            default:
                break;
        }
    }

    public void TrapManager()
    {
        // For example, with spawnProbability 30 the call returns on rolls 0 to 69, so about 30 in
        // 100 calls go on. Subtracting the uint from 100 is done in long arithmetic, so values
        // over 100 go negative and never return.
        if (Random.Range(0, 100) < (100 - spawnProbability))
        { return; }
        pickedBorders = GetSpawnBorders();
        // The list is empty when no border of the kind the picked trap needs is free, and then
        // nothing spawns.
        if (pickedBorders.Count > 0)
        {
            TrapInstantiate();
        }
    }

    GameObject[] TrapInstantiate()
    {
        // pickedTrap was set by GetSpawnBorders earlier in the same TrapManager call.
        TrapConfigration config = LevelManager.trapsData[LevelManager.pickedTrap];
        // The upper bound is excluded unless both bounds are equal: (1, 4) gives 1 to 3, and (1,
        // 1) gives 1.
        int number = Random.Range(config.trapNumber.x, config.trapNumber.y);
        // One prefab is chosen for the whole batch, so every trap in it looks the same.
        int index = Random.Range(0, config.prefab.Length);

        GameObject[] traps = new GameObject[number];
        string pickedBorder = string.Empty, pickedOppositeBorder = string.Empty;
        // Beside traps go on the border opposite the one Player is landed on. Every other relation
        // takes a random border from the picked set.
        switch (config.borderRelation)
        {
            case BorderRelation.Beside:
                switch (Player.currentLanding.name)
                {
                    case "Up":
                        pickedOppositeBorder = "Down";
                        break;
                    case "Down":
                        pickedOppositeBorder = "Up";
                        break;
                    case "Left":
                        pickedOppositeBorder = "Right";
                        break;
                    case "Right":
                        pickedOppositeBorder = "Left";
                        break;
                    // Any other landing name leaves the border name empty.
                    default:
                        break;
                }
                pickedBorder = pickedOppositeBorder;
                break;
            default:
                int r = Random.Range(0, LevelManager.pickedBorders.Count);
                pickedBorder = LevelManager.pickedBorders[r];
                break;
        }
        for (int i = 0; i < number; i++)
        {
            // Size is set before position because InitialPosition reads the scale set by
            // InitialSize. For later traps it also reads the previous trap's size and pos, which
            // exist because the loop assigns them in order.
            traps[i] = Instantiate(config.prefab[index]);
            traps[i].transform.parent = trapsNode.Find(pickedBorder);
            var trap = traps[i].GetComponent<Trap>();
            trap.type = pickedTrap;
            trap.spawnBorders = pickedBorders;
            // Set before InitialPosition, which uses the index to tell the first trap of a row
            // from the rest.
            trap.number = i;
            trap.size = InitialSize(traps[i]);
            trap.pos = InitialPosition(traps[i], traps);
            // Every trap in the batch shares the same array, so each can reach its neighbours.
            trap.traps = traps;
            trap.trapPosition = config.trapPosition;
        }
        foreach (var border in pickedBorders)
        {
            // Marks every picked border as busy in ScreenBorder.status, including the second
            // border of a pair, which received no traps.
            ScreenBorder.status[border] = true;
        }
        return traps;
    }

    /// <summary>
    /// Computes the trap's coordinate along its border from the configuration's placement rule. It
    /// then pins the other coordinate to the border's edge and rotates the trap to face inward. It
    /// writes the transform position and returns the same point. The edges place the screen at 1080
    /// units wide and 1920 tall.
    /// </summary>
    Vector2 InitialPosition(GameObject trap, GameObject[] traps)
    {
        float x = 0, y = 0;
        float tsy, tsx, tcx, tcy;
        // Half extents of the trap's scale, used to keep the whole trap inside the border's
        // length.
        tsy = trap.transform.localScale.y / 2;
        tsx = trap.transform.localScale.x / 2;
        tcx = 960;
        tcy = 540;
        string borderName = trap.transform.parent.name;
        float deviationV = 0, deviationH = 0;
        int borderLength = 0;
        // Up and Down borders run along x for 1080 units, with their middle at 540. Left and Right
        // borders run along y for 1920 units, with their middle at 960.
        if (borderName == "Up" || borderName == "Down")
        {
            deviationV = tcy;
            deviationH = tsx;
            borderLength = 1080;
        }
        if (borderName == "Left" || borderName == "Right")
        {
            deviationV = tcx;
            deviationH = tsy;
            borderLength = 1920;
        }
        switch (LevelManager.trapsData[LevelManager.pickedTrap].trapPosition)
        {
            case TrapPosition.Center:
                // Both x and y receive the along-border value; the switch further down overwrites
                // the coordinate across the border.
                x = y = deviationV;
                break;
            case TrapPosition.Nolimit:
                // Keeps 300 units plus half the trap size from each end. For example, a 280-unit
                // trap on the Up border lands between 440 and 640.
                x = y = Random.Range(deviationH + 300, borderLength - deviationH - 300);
                break;
            case TrapPosition.Nook:
                // Range(0, 2) gives 0 or 1, so the trap sits flush against one end or the other
                // with equal chance.
                if (Random.Range(0, 2) == 0)
                {
                    x = y = deviationH;
                }
                else
                {
                    x = y = borderLength - deviationH;
                }
                break;
            case TrapPosition.Continuity:
                int index = trap.GetComponent<Trap>().number;
                if (index == 0)
                {
                    // The first trap picks a direction. With 0 it starts 200 to 299 units past its
                    // half size from the low end and the row grows upward. With 1 it starts 300 to
                    // 399 units from the high end and the row grows downward.
                    int d = Random.Range(0, 2);
                    if (d == 0)
                    {
                        x = y = deviationH + 200 + Random.Range(0, 100);
                    }
                    else
                    {
                        x = y = borderLength - 300 - Random.Range(0, 100);
                    }
                    // The direction is stored on the first trap, and every later trap in the row
                    // reads it from traps[0].
                    traps[index].GetComponent<Trap>().direction = d;
                    break;
                }
                else
                {
                    // A later trap sits one full previous-trap size, plus any gap, beyond its
                    // predecessor's coordinate. For example, an Isolated row with a first trap at
                    // 380 and size 150, direction 0, puts the second trap at 530.
                    var before = traps[index - 1].GetComponent<Trap>();
                    int bSize = before.size;
                    Vector2 bPos = before.pos;
                    float bc = 0;
                    if (borderName == "Up" || borderName == "Down")
                    {
                        bc = bPos.x;
                    }
                    if (borderName == "Left" || borderName == "Right")
                    {
                        bc = bPos.y;
                    }
                    int gap = 0;
                    if (LevelManager.trapsData[LevelManager.pickedTrap].borderRelation == BorderRelation.Beside)
                    {
                        // Only Beside rows add an extra 350 to 399 units between traps; the other
                        // relations leave traps touching.
                        gap = Random.Range(350, 400);
                    }
                    if (traps[0].GetComponent<Trap>().direction == 0)
                    {
                        x = y = bc + bSize + gap;
                    }
                    else
                    {
                        x = y = bc - bSize - gap;
                    }
                    break;
                }
        }
        #region Movement Offset
        // Up sits at y 1920 rotated 180 degrees and Down at y 0 unrotated; Left sits at x 0
        // rotated 90 degrees and Right at x 1080 rotated 270 degrees.
        switch (borderName)
        {
            case "Up":
                y = 1920;
                trap.transform.rotation = Quaternion.Euler(Vector3.back * 180);
                break;
            case "Down":
                y = 0;
                break;
            case "Left":
                x = 0;
                trap.transform.rotation = Quaternion.Euler(Vector3.back * 90);
                break;
            case "Right":
                x = 1080;
                trap.transform.rotation = Quaternion.Euler(Vector3.back * 270);
                break;
            default:
                break;
        }
        #endregion
        trap.transform.position = new Vector2(x, y);
        // The caller stores this in Trap.pos, where the next trap in a Continuity row reads it.
        return new Vector2(x, y);
    }

    /// <summary>
    /// The int Range excludes its upper bound: Regular gives 250 to 319, Extreme 140 to 159 and
    /// Antigravity 380 to 419. Equal bounds give exactly that value, such as 280 for Nook and 20
    /// for Trick. An unlisted type gets size 0.
    /// </summary>
    int InitialSize(GameObject trap)
    {
        int size;
        switch (LevelManager.pickedTrap)
        {
            case TrapType.Regular:
                size = Random.Range(250, 320);
                break;
            case TrapType.Nook:
                size = Random.Range(280, 280);
                break;
            case TrapType.Traverse:
                size = Random.Range(100, 100);
                break;
            case TrapType.TraversePlus:
                size = Random.Range(400, 400);
                break;
            case TrapType.Trick:
                size = Random.Range(20, 20);
                break;
            case TrapType.Extreme:
                size = Random.Range(140, 160);
                break;
            case TrapType.ExtremePlus:
                size = Random.Range(180, 180);
                break;
            case TrapType.Antigravity:
                size = Random.Range(380, 420);
                break;
            case TrapType.Move:
                size = Random.Range(200, 200);
                break;
            default:
                size = Random.Range(0, 0);
                break;
        }
        // The two-argument Vector3 leaves the z scale at 0. The returned size is the full width,
        // not half of it.
        trap.transform.localScale = new Vector3(size, size);

        return size;
    }

    List<string> GetSpawnBorders()
    {
        // The single trap draw for this spawn, stored for the later steps.
        LevelManager.pickedTrap = LevelManager.pickTrap;
        var config = LevelManager.trapsData[LevelManager.pickedTrap];
        switch (config.borderRelation)
        {
            // Isolated takes one border from a list. Beside and Opposite take a dictionary key
            // plus its paired value, so they return two borders.
            case BorderRelation.Isolated:
                int c = ScreenBorder.isolatedActivity.Count;
                if (c > 0)
                {
                    var k = ScreenBorder.isolatedActivity[Random.Range(0, c)];
                    return new List<string>() { k };
                }
                break;
            case BorderRelation.Beside:
                int length = ScreenBorder.besideActivity.Count;
                if (length > 0)
                {
                    var keys = new string[length];
                    // The keys are copied into an array so that one can be chosen by a random
                    // index.
                    ScreenBorder.besideActivity.Keys.CopyTo(keys, 0);
                    var k = keys[Random.Range(0, length)];
                    var v = ScreenBorder.besideActivity[k];
                    return new List<string>() { k, v };
                }
                break;
            case BorderRelation.Opposite:
                int l = ScreenBorder.oppositeActivity.Count;
                if (l > 0)
                {
                    var keys = new string[l];
                    ScreenBorder.oppositeActivity.Keys.CopyTo(keys, 0);
                    var k = keys[Random.Range(0, l)];
                    var v = ScreenBorder.oppositeActivity[k];
                    return new List<string>() { k, v };
                }
                break;
        }
        // Reached whenever the needed pool is empty, which signals TrapManager to skip the spawn.
        return new List<string>();
    }

    /// <summary>
    /// trapNumber holds the Range bounds for the count, with x inclusive and y exclusive unless
    /// they are equal. borderRelation chooses the border pool and the placement border.
    /// trapPosition chooses the rule in InitialPosition. prefab lists the candidates, and one is
    /// used per batch.
    /// </summary>
    public struct TrapConfigration
    {
        public Vector2Int trapNumber;
        public BorderRelation borderRelation;
        public TrapPosition trapPosition;
        public GameObject[] prefab;

        public TrapConfigration(
            Vector2Int trapNumber,
            BorderRelation borderRelation,
            TrapPosition trapPosition,
            GameObject[] prefab
        )
        {
            this.trapNumber = trapNumber;
            this.borderRelation = borderRelation;
            this.trapPosition = trapPosition;
            this.prefab = prefab;
        }
    }
}
