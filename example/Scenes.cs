// The scenes the game loads, laid out as Unity's editor would have: objects, inspector values,
// event wiring and the controls a player can press.
using System;
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using Com.GARVABEX.Unity.Net;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Share = com.GARVABEX.Unity.Net.Share;

namespace Example
{
    // A button, zone or dropdown: its object and what a finger on it does.
    public class Control
    {
        /// <summary>
        /// The word press and pick match; several controls may share it, and Find picks among them.
        /// </summary>
        public string name;
        public GameObject target;
        /// <summary>
        /// Any of these may be null; Commands.Call skips null ones.
        /// </summary>
        public Action down, up, click;
    }

    public static class Scenes
    {
        /// <summary>
        /// The layout's reference size: screen, canvas reference resolution, camera placement and
        /// border lengths all derive from it, with integer halves 540 and 960.
        /// </summary>
        public const int Width = 1080, Height = 1920;
        /// <summary>
        /// The order matters: Hints hands its panels to UIHints by index in this order, and Title
        /// builds one card per entry.
        /// </summary>
        public static readonly string[] Modes = { "Classic", "Speed", "Cooperation", "Versus" };
        /// <summary>
        /// Shared by all scenes and only appended to here; Commands.Find prunes dead entries and
        /// filters by loaded scene.
        /// </summary>
        public static readonly List<Control> controls = new List<Control>();
        // Every root object the builders made; the game's own objects end up under them.
        public static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Color32 Orange = new Color32(255, 192, 0, 255), Grey = new Color32(127, 127, 127, 255);
        static readonly Color32 Light = new Color32(230, 230, 230, 255), Dark = new Color32(45, 45, 45, 255);

        // Sets the screen and registers each scene's builder with the engine.
        public static void Register()
        {
            // The screen size is set before any builder runs.
            Screen.width = Width;
            Screen.height = Height;
            SceneManager.Register("Title", Title);
            SceneManager.Register("Hints", Hints);
            foreach (string mode in new[] { "Classic", "Speed", "Cooperation" })
            {
                // Each iteration captures its own mode, so each of the three registered builders
                // lays out its own mode.
                SceneManager.Register(mode, () => Run(mode));
            }
            SceneManager.Register("Versus", Versus);
            SceneManager.Register("V1", V1);
            SceneManager.Register("V2", V2);
            SceneManager.Register("GameOver", GameOver);
        }

        static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
        {
            // A fresh object, always tagged; builders pass the tag the game looks objects up by.
            var go = new GameObject(name) { tag = tag };
            // worldPositionStays false keeps x and y local to the parent.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            if (parent == null)
            {
                // Only parentless objects are recorded, which is what Commands.Roots and Lookup
                // start from.
                roots.Add(go);
            }
            return go;
        }

        static T Add<T>(GameObject go, Action<T> set = null) where T : Component
        {
            T component = go.AddComponent<T>();
            // The setter runs straight after the component is added, before the caller gets it.
            set?.Invoke(component);
            return component;
        }

        static Text Label(string name, Transform parent, string text = "")
        {
            return Add<Text>(Obj(name, parent), t => { t.text = text; t.color = Dark; });
        }

        static Image Picture(GameObject go, Color32 color, string sprite = null)
        {
            return Add<Image>(go, i => { i.color = color; i.sprite = Art(sprite); });
        }

        static SpriteRenderer Paint(GameObject go, Color32 color, string sprite)
        {
            return Add<SpriteRenderer>(go, r => { r.color = color; r.sprite = Art(sprite); });
        }

        /// <summary>
        /// A sprite carrying only its name, which show prints; a null name gives no sprite.
        /// </summary>
        static Sprite Art(string name)
        {
            return name == null ? null : new Sprite { name = name };
        }

        static GameObject Button(string name, Transform parent, Action click, Action down = null, Action up = null)
        {
            GameObject go = Obj(name, parent);
            // Every button gets a white Image and a Control under its own name, so press NAME can
            // find it.
            Picture(go, Color.white);
            controls.Add(new Control { name = name, target = go, click = click, down = down, up = up });
            return go;
        }

        // A button whose click calls its own component T.
        static T Button<T>(string name, Transform parent, Action<T> click) where T : Component
        {
            // Starts null so the click lambda can name it; the lambda reads it at click time,
            // after the assignment below.
            T component = null;
            component = Add<T>(Button(name, parent, () => click(component)));
            return component;
        }

        static DOTweenAnimation Anim(GameObject go, string id, Func<GameObject, Tween> create)
        {
            // The id is what show prints on the tween's line; create is stored for the animation
            // to build its tween from the object.
            return Add<DOTweenAnimation>(go, a => { a.id = id; a.create = create; });
        }

        static Camera MainCamera(Color32 background)
        {
            // Centred at (540, 960) with orthographic size 960, half of 1920, so the view spans
            // the full height; the z shift moves it back to -10.
            GameObject go = Obj("MainCamera", null, Width / 2, Height / 2, "MainCamera");
            go.transform.position += Vector3.back * 10;
            return Add<Camera>(go, c => { c.orthographicSize = Height / 2; c.backgroundColor = background; });
        }

        // The "UI"-tagged canvas that BackHome fades.
        static Transform Canvas(out CanvasScaler scaler)
        {
            GameObject go = Obj("Canvas", null, 0, 0, "UI");
            Add<CanvasGroup>(go, g => g.alpha = 1);
            // Passed out for Title's CameraAdapter; the other scenes discard it.
            scaler = Add<CanvasScaler>(go, s => s.referenceResolution = new Vector2(Width, Height));
            return go.transform;
        }

        static GameManager Manager(Transform canvas, Transform page = null, Transform funcs = null)
        {
            // Without a page a fresh one is made; without funcs the page serves as funcTarget too,
            // so only Title gives GameManager two separate targets.
            page = page ?? Obj("Page", canvas).transform;
            Transform version = Label("Version", canvas).transform;
            // The manager sits on its own root object, outside the canvas.
            return Add<GameManager>(Obj("GameManager"), m => { m.pageTarget = page; m.funcTarget = funcs ?? page; m.gameVersion = version; });
        }

        // Pause control and the pause panel with Resume, Retry and Home.
        static void PausePanel(Transform canvas, GameManager gm)
        {
            GameObject panel = Obj("PausePanel", canvas);
            Add<CanvasGroup>(panel, g => g.alpha = 1);
            Anim(panel, "Pause", g => g.GetComponent<CanvasGroup>().DOFade(1, 0.3f).From());
            // Pause and Resume make the same call; Retry and Home make it first, then their own.
            Button("Pause", canvas, () => gm.PauseGame(panel));
            Button("Resume", panel.transform, () => gm.PauseGame(panel));
            Button("Retry", panel.transform, () => { gm.PauseGame(panel); gm.Retry(); });
            Button("Home", panel.transform, () => { gm.PauseGame(panel); gm.BackHome(); });
            // Built, then hidden, so Resume, Retry and Home are reported as not active until the
            // panel is shown; Pause sits on the canvas and stays pressable.
            panel.SetActive(false);
        }

        // A UIEffects whose OnStart runs the action; made after the action's owner so that starts first.
        static void OnStart(UnityAction action)
        {
            // Each call makes a new root object.
            Add<UIEffects>(Obj("UIEffects")).OnStart.AddListener(action);
        }

        static void Borders()
        {
            foreach (var (name, x, y) in new[] { ("Up", 540f, 1920f), ("Down", 540f, 0f), ("Left", 0f, 960f), ("Right", 1080f, 960f) })
            {
                GameObject border = Obj(name, null, x, y, "Border");
                // x == 540 picks Up and Down, which span the width 1080 and are 20 thick; Left and
                // Right span the height 1920.
                border.transform.localScale = x == 540 ? new Vector3(Width, 20, 1) : new Vector3(20, Height, 1);
                Paint(border, Light, "Border");
            }
        }

        static void Title()
        {
            Camera camera = MainCamera(Light);
            Transform canvas = Canvas(out CanvasScaler scaler);
            // The camera's adapter gets the canvas's scaler, hence the out parameter on Canvas.
            Add<CameraAdapter>(camera.gameObject, a => a.canvasScaler = scaler);
            Transform page = Obj("Page", canvas).transform;
            Picture(page.gameObject, Light);
            Transform funcs = Obj("Functions", canvas).transform;
            GameManager gm = Manager(canvas, page, funcs);

            Text title = Label("Title", page, "TITLE");
            Shadow shadow = Add<Shadow>(title.gameObject);
            UIEffects effects = Add<UIEffects>(title.gameObject, e =>
            {
                e.targetShadow = shadow;
                e.duration = new Vector2(1, 2);
                // The same range is used for both axes of the shadow offset.
                e.effectDistanceX = e.effectDistanceY = new Vector2(-6, 6);
            });
            effects.OnStart.AddListener(effects.DynamicShadow);

            GameObject modes = Obj("Modes", page);
            foreach (string mode in Modes)
            {
                // Each card is tagged with its mode's name; its Unlock part holds the Score panel
                // at alpha 1, the Rank panel at 0 and the mode's button.
                GameObject m = Obj(mode, modes.transform, 0, 0, mode);
                Picture(m, Grey);
                GameObject unlock = Obj("Unlock", m.transform);
                foreach (string panel in new[] { "Score", "Rank" })
                {
                    GameObject p = Obj(panel, unlock.transform);
                    Add<CanvasGroup>(p, g => g.alpha = panel == "Score" ? 1 : 0);
                    Label("Value", p.transform, panel == "Score" ? "NO RECORD" : "---");
                }
                Button(mode, unlock.transform, () => gm.EnterMode(mode));
                // Hidden with its button inside, so "press Classic" says it is not active while
                // the Locked picture shows.
                unlock.SetActive(false);
                Picture(Obj("Locked", m.transform), Dark, "Lock");
                GameObject header = Obj("Header", m.transform);
                Picture(header, Light);
                Label("Text", header.transform, mode.ToUpper());
            }
            // Added after the cards exist under Modes.
            Add<UIGameMode>(modes);

            // Options: vibration, language flags and dropdown, sound. GameConfig is internal to the game.
            GameObject options = Obj("Options", funcs);
            Anim(options, "Menu", g => g.transform.DOLocalMove(new Vector3(0, 200, 0), 0.5f));
            // GameConfig is looked up by name in GameManager's assembly, so AddComponent is called
            // through reflection with the type made at run time.
            Type configType = typeof(GameManager).Assembly.GetType("Core.GameConfig");
            GameObject config = Obj("GameConfig", options.transform);
            object gameConfig = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(configType).Invoke(config, null);
            GameObject vibrate = Obj("Vibrate", options.transform);
            Picture(vibrate, Orange, "Vibrate");
            // The Vibrate picture and, below, each language flag's transform are set by field
            // name.
            configType.GetField("Vibrate").SetValue(gameConfig, vibrate);
            // Both switches reach GameConfig through SendMessage, by method name.
            Button("VibrateOn", options.transform, () => config.SendMessage("SetVibrate", true));
            Button("VibrateOff", options.transform, () => config.SendMessage("SetVibrate", false));
            foreach (string language in new[] { "English", "Chinese", "Japanese" })
            {
                // A flag's click applies its own SetLanguage first, then tells GameConfig;
                // _Language is set after creation but before any click can run.
                SetLanguage flag = Button<SetLanguage>(language, options.transform, s =>
                {
                    s.ApplyLanguage();
                    config.SendMessage("SetLanguage", language);
                });
                flag._Language = language;
                Picture(Obj("Check", flag.transform), Color.white, "Check").gameObject.SetActive(false);
                configType.GetField(language).SetValue(gameConfig, flag.transform);
            }
            GameObject languages = Obj("Languages", options.transform);
            Add<Dropdown>(languages);
            Add<SetLanguageDropdown>(languages);
            // Registered with no actions, only so pick can find the dropdown; pressing it runs a
            // frame and nothing else.
            controls.Add(new Control { name = "Languages", target = languages });
            GameObject music = Obj("Music", options.transform);
            Add<AudioSource>(music).Play();
            // Declared before the button so its lambda can refer to it; it is assigned below,
            // before any press can happen.
            SoundManager sound = null;
            GameObject icon = Button("Sound", options.transform, () => sound.Switch());
            sound = Add<SoundManager>(Obj("SoundManager", options.transform), s =>
            {
                s.sound = music;
                s.soundSwitch = icon.transform;
                // One sprite becomes both the icon's picture and soundOn, so the icon starts in
                // the on state, matching the music started by Play above.
                s.soundOn = icon.GetComponent<Image>().sprite = Art("SoundOn");
                s.soundOff = Art("SoundOff");
            });

            // Social: boards, rate, share, feedback.
            GameObject social = Obj("Social", funcs);
            Add<CanvasGroup>(social, g => g.alpha = 1);
            Anim(social, "Menu", g => g.GetComponent<CanvasGroup>().DOFade(0, 0.5f).From());
            Button<Leaderboard>("Leaderboard", social.transform, b => b.ShowUI());
            Button<Achievements>("Achievements", social.transform, a => a.ShowUI());
            Button<Rate>("Rate", social.transform, r => r.OpenWeb()).GoogleplayId = "com.example.borderrunner";
            // ShareSDK goes onto the Share button's own object.
            Add<ShareSDK>(Button<Share>("Share", social.transform, s => s.Publish()).gameObject);
            Button<Feedback>("Feedback1", social.transform, f => f.Report());
            Button<Feedback>("Feedback2", social.transform, f => f.Report());

            // The account corner stays outside funcTarget, whose tweens play on return.
            Transform account = Obj("Account", canvas).transform;
            Text playerName = Label("PlayerName", account);
            GameObject signIn = Obj("SigninIcon", account);
            Picture(signIn, Dark, "SignIn");
            DOTweenAnimation signed = Anim(signIn, "Signed", g => g.GetComponent<Image>().DOFade(0, 0.5f));
            // Gets the name label and the Signed tween on the sign-in icon.
            Add<GamePlatform>(Obj("GamePlatform", account), p => { p.playerName = playerName; p.SigninIcon = signed; });
        }

        static void Hints()
        {
            MainCamera(Light);
            Transform canvas = Canvas(out _);
            GameManager gm = Manager(canvas);
            UIHints hints = Add<UIHints>(Obj("UIHints", canvas));
            var panels = new List<GameObject>();
            foreach (string mode in Modes)
            {
                GameObject panel = Obj("Hints" + mode, hints.transform);
                Label("Text", panel.transform, "HOW TO PLAY " + mode.ToUpper());
                // Each panel's button is named Start; only the visible panel's one can be pressed.
                Button("Start", panel.transform, () => gm.EnterMode(mode));
                panel.SetActive(false);
                panels.Add(panel);
            }
            // These four assignments depend on the order of Modes.
            hints.hintsClassic = panels[0];
            hints.hintsSpeed = panels[1];
            hints.hintsCooperation = panels[2];
            hints.hintsVersus = panels[3];
        }

        static GameObject Prefab(string name)
        {
            // Not made through Obj: it is in no scene and not recorded as a root, so show never
            // lists it; it is tagged Block.
            var go = new GameObject(name) { scene = null, tag = "Block" };
            Paint(go, Dark, name);
            Add<Trap>(go, t =>
            {
                t.lifeTime = new Vector2(2, 4);
                t.duration = 0.5f;
                t.innerSprite = Art(name);
                t.innerColor = Color.white;
                t.innerOffset = 20;
                t.innerScale = 0.6f;
            });
            return go;
        }

        // Classic, Speed and Cooperation share one layout.
        static void Run(string mode)
        {
            MainCamera(Dark);
            // Centred and scaled to cover the whole screen.
            GameObject background = Obj("Background", null, Width / 2, Height / 2);
            background.transform.localScale = new Vector3(Width, Height, 1);
            Paint(background, new Color32(255, 87, 34, 255), "Background");
            Borders();
            GameObject nook = Obj("Nook");
            Paint(nook, Light, "Nook");
            // Two yoyo loops scale the nook up to 1.5 and back.
            Anim(nook, "Nook", g => g.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.2f).SetLoops(2, LoopType.Yoyo));
            Add<Nook>(nook);
            var corners = new List<Transform>();
            // Listed as upperL, upperR, lowerL, lowerR; the Player reads them by index 0 to 3
            // below, so this order must hold.
            foreach (var (name, x, y) in new[] { ("upperL", 0f, 1920f), ("upperR", 1080f, 1920f), ("lowerL", 0f, 0f), ("lowerR", 1080f, 0f) })
            {
                corners.Add(Obj(name, null, x, y).transform);
            }

            GravityNor gravity = Add<GravityNor>(Obj("GravityNor"));
            // GravityNor's start-up call runs from a UIEffects made after it, as OnStart arranges.
            OnStart(gravity.InitalGravity);
            Add<ScreenBorder>(Obj("ScreenBorder"));

            // Traps rise inward: each border's node is turned so its local up points into the screen.
            GameObject traps = Obj("Traps");
            // Vector3.back makes positive angles turn clockwise: Down's 0 keeps up pointing up,
            // Up's 180 points it down, Left's 90 turns it toward +x, Right's 270 toward -x.
            foreach (var (name, angle) in new[] { ("Up", 180), ("Down", 0), ("Left", 90), ("Right", 270) })
            {
                Obj(name, traps.transform).transform.rotation = Quaternion.Euler(Vector3.back * angle);
            }
            LevelManager levels = Add<LevelManager>(Obj("LevelManager"), l =>
            {
                l.trapsNode = traps.transform;
                l.background = background.transform;
                l.spawnProbability = 50;
                l.triangle = Prefab("Triangle");
                l.square = Prefab("Square");
                l.rectangle = Prefab("Rectangle");
                l.trapezium = Prefab("Trapezium");
                l.diamond = Prefab("Diamond");
                l.cross = Prefab("Cross");
                l.hexagon = Prefab("Hexagon");
                l.lv1Traps = new List<TrapType> { TrapType.Regular, TrapType.Trick };
                l.lv2Traps = new List<TrapType> { TrapType.Regular, TrapType.Nook, TrapType.Extreme };
                l.lv3Traps = new List<TrapType> { TrapType.Extreme, TrapType.ExtremePlus, TrapType.Antigravity, TrapType.Move };
                l.lv4Traps = new List<TrapType> { TrapType.ExtremePlus, TrapType.Traverse, TrapType.TraversePlus, TrapType.Move };
                // Level 5 takes every TrapType except None.
                l.lv5Traps = new List<TrapType>((TrapType[])Enum.GetValues(typeof(TrapType)));
                l.lv5Traps.Remove(TrapType.None);
            });

            Transform canvas = Canvas(out _);
            UIJumpScore jumpScore = Add<UIJumpScore>(Obj("UIJumpScore", canvas));
            jumpScore.target = Label("Comment", jumpScore.transform);
            Add<DebugTracker>(Label("DebugTracker", canvas).gameObject);

            // Starts at the bottom centre, (540, 60), scaled to 100 by 100.
            GameObject player = Obj("Player", null, Width / 2, 60, "Player");
            player.transform.localScale = new Vector3(100, 100, 1);
            Add<Rigidbody2D>(player);
            Paint(player, new Color32(187, 0, 85, 255), "Runner");
            Add<LineRenderer>(Obj("Line", player.transform));
            // The odometer sits 50 above the player's start, and the jump text at the start
            // itself.
            GameObject odometer = Obj("Odometer", null, Width / 2, 110);
            TextMesh odometerText = Add<TextMesh>(odometer, t => t.text = "0");
            PlayerOdometer odo = Add<PlayerOdometer>(odometer, o => o.player = player.transform);
            Transform jumpText = Add<TextMesh>(Obj("PlayerJump", null, Width / 2, 60)).transform;
            Player runner = Add<Player>(player, p =>
            {
                p.fullSpeed = 300;
                p.accelerationTime = 2;
                p.odometer = odometer.transform;
                p.playerJump = jumpText;
                p.upperL = corners[0];
                p.upperR = corners[1];
                p.lowerL = corners[2];
                p.lowerR = corners[3];
            });
            // Rotating turns the odometer; landing changes gravity and runs the trap manager; a
            // jump is scored.
            runner.OnRotate.AddListener(odo.RotateWithPlayer);
            runner.OnLanding.AddListener(gravity.ChangeGravity);
            runner.OnLanding.AddListener(levels.TrapManager);
            runner.OnJumped.AddListener(jumpScore.JumpScore);
            Add<PlayerColor>(player, c => c.odometerTarget = odometerText);
            PlayerController controller = Add<PlayerController>(player, c =>
            {
                c.normalJumpDirection = new Vector2(200, 1500);
                c.superJumpDirection = new Vector2(0, 2500);
                c.holdTime = 0.5f;
                c.tween = Anim(player, "Hold", g => g.transform.DOScale(new Vector3(120, 80, 1), 0.5f));
            });

            GameManager gm = Manager(canvas);
            // Cooperation gets two zones, Upper and Lower, the other modes one Tap; zones have no
            // click, only down and up passing their name, so "press Tap 0.5" holds for 0.5 s, the
            // controller's holdTime.
            foreach (string zone in mode == "Cooperation" ? new[] { "Upper", "Lower" } : new[] { "Tap" })
            {
                Button(zone, canvas, null, () => controller.TapDown(zone), () => controller.TapUp(zone));
            }
            PausePanel(canvas, gm);
        }

        static void Versus()
        {
            MainCamera(Dark);
            Borders();
            // A fixed spike on the right border: the Block a Versus runner can crash into.
            GameObject spike = Obj("Spike", null, Width, Height / 2, "Block");
            spike.transform.localScale = new Vector3(200, 200, 1);
            Paint(spike, Dark, "Spike");
            Transform canvas = Canvas(out _);
            // This scene's manager serves only its pause panel.
            PausePanel(canvas, Manager(canvas));
        }

        // A Versus runner: V1's has a 2D body and box, V2's 3D ones.
        static GameObject Body(string name, float y)
        {
            GameObject go = Obj(name, null, Width / 2, y, "Player");
            go.transform.localScale = new Vector3(90, 90, 1);
            // The body kind set here decides touch's choice: Player1 has a Rigidbody2D, so any
            // contact with it is 2D.
            if (name == "Player1")
            {
                Add<Rigidbody2D>(go);
                Add<Collider2D>(go);
            }
            else
            {
                Add<Rigidbody>(go);
                Add<Collider>(go);
            }
            Paint(go, name == "Player1" ? new Color32(85, 0, 187, 255) : new Color32(187, 0, 85, 255), "Runner");
            Add<LineRenderer>(Obj("Line", go.transform));
            return go;
        }

        static void V1()
        {
            Gravity2D gravity = Add<Gravity2D>(Obj("Gravity2D"));
            OnStart(gravity.InitalGravity);
            // Player1 starts at the top, y 1860; Player2 in V2 at the bottom, y 60.
            Add<Player1>(Body("Player1", Height - 60), p => { p.fullSpeed = 300; p.accelerationTime = 2; }).OnLanding.AddListener(gravity.ChangeGravity);
            PlayerController1 controller = Add<PlayerController1>(Obj("PlayerController1"), c => c.jumpForce = 1500);
            // The jump button sits under its own root, Canvas1, not under a UI-tagged canvas.
            Button("Jump1", Obj("Canvas1").transform, controller.Jump);
        }

        static void V2()
        {
            Gravity3D gravity = Add<Gravity3D>(Obj("Gravity3D"));
            OnStart(gravity.InitalGravity);
            Add<Player2>(Body("Player2", 60), p => { p.fullSpeed = 300; p.accelerationTime = 2; }).OnLanding.AddListener(gravity.ChangeGravity);
            PlayerController2 controller = Add<PlayerController2>(Obj("PlayerController2"), c => c.jumpForce = 1500);
            Button("Jump2", Obj("Canvas2").transform, controller.Jump);
        }

        static void GameOver()
        {
            MainCamera(Grey);
            Transform canvas = Canvas(out _);
            // Each mode's result panel has three lines, Line1 to Line3, holding Value1 to Value3,
            // and starts hidden.
            Transform Panel(string name)
            {
                GameObject panel = Obj(name, canvas);
                for (int i = 1; i <= 3; i++)
                {
                    Label("Value" + i, Obj("Line" + i, panel.transform).transform);
                }
                panel.SetActive(false);
                return panel.transform;
            }
            Text score = Label("Score", canvas, "0");
            GameObject crashed = Label("Crashed", canvas, "CRASHED").gameObject;
            GameObject record = Label("NewRecord", canvas, "NEW RECORD").gameObject;
            // CRASHED starts shown and NEW RECORD hidden.
            record.SetActive(false);
            Add<ScoreManager>(Obj("ScoreManager"), s =>
            {
                s.classic = Panel("ClassicPanel");
                s.speed = Panel("SpeedPanel");
                s.cooperation = Panel("CooperationPanel");
                s.versus = Panel("VersusPanel");
                s.score = score;
                s.crashed = crashed;
                s.newRecord = record;
            });
            GameObject friends = Obj("Friends", canvas);
            Add<Friends>(friends, f => { f.FriendName = Label("FriendName", friends.transform); f.friendValue = Label("FriendValue", friends.transform); });
            Add<Ads>(Obj("Ads"), a => a.probability = 30);
            GameManager gm = Manager(canvas);
            // Same names as the pause panel's buttons; here they sit on the canvas and are active.
            Button("Retry", canvas, gm.Retry);
            Button("Home", canvas, gm.BackHome);
        }
    }
}
