// A player's input as typed commands, and the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DG.Tweening;
using GooglePlayGames;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Example
{
    public class Commands
    {
        /// <summary>
        /// Printed by the help command and once by the console host before it reads input; the
        /// command words here must match the case labels in Dispatch, and the press and touch
        /// descriptions follow what Press and Touch do below.
        /// </summary>
        public const string Help = @"commands:
  show [PATH]             scenes, time, gravity, language, then each active object that shows something
  press NAME [SECONDS]    finger down on a control, hold, up, click; then a frame runs (two if a scene loads)
  pick NAME INDEX         choose an entry of a dropdown control
  wait SECONDS            run the game (frames of 0.02 s)
  move PATH X Y           put an object at X,Y
  touch PATH PATH         a contact: each gets OnCollisionEnter (3D) with the other when one has a Rigidbody
                          and neither a Rigidbody2D, else OnCollisionEnter2D
  friend NAME MODE SCORE  a Play Games friend with SCORE on MODE's leaderboard
  prefs                   the saved PlayerPrefs
  seed N                  seed the game's chances, for a repeatable run
  help, quit              (PATH as show prints it, e.g. Player or Traps/Up)";

        /// <summary>
        /// Every number is parsed and printed with the invariant culture, so "0.5" means the same
        /// on any machine, and "0,5" is a FormatException that Run reports as bad arguments.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// Holds only the current command's text; Run clears it at the start of each call.
        /// </summary>
        readonly StringBuilder output = new StringBuilder();

        /// <summary>
        /// Set only by the quit command; the host's read loop stops once it is true.
        /// </summary>
        public bool Quit { get; private set; }

        // Registers the scenes, loads Title and runs frames until it has started.
        public Commands()
        {
            // The builders, Title's among them, are registered before the load asks for one by
            // name.
            Scenes.Register();
            SceneManager.LoadScene("Title");
            // The load is only requested here; Frame ticks until Title's scene-loaded report has
            // been followed by one more tick.
            Frame();
        }

        // Runs one command line; returns what it printed, then what the stand-ins reported.
        public string Run(string line)
        {
            output.Clear();
            // Runs of spaces give no empty words, so a blank line gives an empty array, which
            // Dispatch ignores because FirstOrDefault returns null.
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Dispatch(a);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // Only two failures are caught: a missing argument, such as "press" alone reading
                // a[1], and an unparsable number, such as "wait x". Any other exception goes on to
                // the caller.
                Say("bad arguments; try help");
            }
            // What the engine reported while the command ran comes after the command's own lines,
            // each indented and starred.
            foreach (string report in Engine.reports)
            {
                Say("  * " + report);
            }
            // Emptying the list keeps old reports out of the next command's output and lets Frame
            // count from zero.
            Engine.reports.Clear();
            return output.ToString();
        }

        /// <summary>
        /// Arguments are read by index without a length check, so too few of them throw
        /// IndexOutOfRangeException, which Run turns into "bad arguments". Only show's path and
        /// press's seconds are optional, guarded by a.Length.
        /// </summary>
        void Dispatch(string[] a)
        {
            switch (a.FirstOrDefault())
            {
                case null:
                    break;
                case "help":
                    Say(Help);
                    break;
                case "quit":
                    Quit = true;
                    break;
                case "show":
                    Show(a.Length > 1 ? a[1] : null);
                    break;
                case "press":
                    // With no seconds the hold is 0, so down and up come with no game time run
                    // between them.
                    Press(a[1], a.Length > 2 ? N(a[2]) : 0);
                    break;
                case "pick":
                    Pick(a[1], int.Parse(a[2], Inv));
                    break;
                case "wait":
                    Engine.Run(N(a[1]));
                    // Prints the game clock after the run, through F, so at most two decimals.
                    Say("time " + F(Time.time));
                    break;
                case "move":
                    Move(a[1], N(a[2]), N(a[3]));
                    break;
                case "touch":
                    Touch(a[1], a[2]);
                    break;
                case "friend":
                    Friend(a[1], a[2], long.Parse(a[3], Inv));
                    break;
                case "prefs":
                    foreach (var pair in PlayerPrefs.All)
                    {
                        Say("  " + pair.Key + " = " + pair.Value);
                    }
                    break;
                case "seed":
                    // Reseeds UnityEngine.Random's shared generator; only draws made after this
                    // command follow the new seed.
                    Random.InitState(int.Parse(a[1], Inv));
                    break;
                default:
                    Say("unknown command " + a[0] + "; try help");
                    break;
            }
        }

        void Say(string line)
        {
            output.AppendLine(line);
        }

        // One frame, and one more when it loaded a scene, so the new scene has started.
        static void Frame()
        {
            // Counting first lets the check below look only at reports this tick added: with 3
            // already present and the tick adding one, Skip(3) sees just the new one.
            int before = Engine.reports.Count;
            Engine.Tick();
            if (Engine.reports.Skip(before).Any(r => r.StartsWith("scene loaded")))
            {
                Engine.Tick();
            }
        }

        // The control of that name in a loaded scene, preferring an active one.
        Control Find(string name)
        {
            // Controls whose target now reads as null are removed from the shared list first, so
            // the scene test below never reads a missing object.
            Scenes.controls.RemoveAll(c => c.target == null);
            // Names repeat: Hints has four Start buttons, and Retry and Home exist both in a pause
            // panel and on GameOver. Only controls in a loaded scene count.
            var found = Scenes.controls.Where(c => c.name == name && SceneManager.loadedScenes.Contains(c.target.scene)).ToList();
            // The first active match wins; among Hints' four Start buttons only the one in the
            // shown panel qualifies. A null return has already printed why.
            Control control = found.FirstOrDefault(c => c.target.activeInHierarchy);
            if (control == null)
            {
                Say(found.Count == 0 ? "there is no control " + name + " here" : name + " can't be pressed: it is not active");
            }
            return control;
        }

        void Press(string name, float seconds)
        {
            Control c = Find(name);
            if (c == null)
            {
                return;
            }
            // The hold time is printed only when it is positive.
            Say("press " + name + (seconds > 0 ? " for " + F(seconds) + " s" : ""));
            // Down, then the hold, then up, as a finger would; a hold of 0 still calls Engine.Run
            // with zero.
            Call(c.down);
            Engine.Run(seconds);
            Call(c.up);
            // Click is skipped when down, the hold or up has deactivated or removed the control,
            // as a real button gone before release would not click.
            if (c.target != null && c.target.activeInHierarchy)
            {
                Call(c.click);
            }
            // Lets the click's effects take a tick, two if it loaded a scene.
            Frame();
        }

        static void Call(Action action)
        {
            // Controls leave actions null: ordinary buttons have no down or up, the tap zones no
            // click, and Languages none at all.
            if (action != null)
            {
                Engine.Call(action);
            }
        }

        void Pick(string name, int index)
        {
            // An unknown or inactive name has already been reported by Find; a found control
            // without a Dropdown gives null and prints nothing more.
            Dropdown dropdown = Find(name)?.target.GetComponent<Dropdown>();
            if (dropdown != null)
            {
                // The index is passed on as given, and the options are then listed so the chosen
                // one can be matched by position.
                Engine.Call(() => dropdown.value = index);
                Say("picked " + index + " of " + string.Join(", ", dropdown.options.Select(o => o.text)));
                Frame();
            }
        }

        // Root objects of the loaded scenes, in creation order.
        static List<GameObject> Roots()
        {
            // Roots that now read as null are removed from the shared list for good.
            Scenes.roots.RemoveAll(g => g == null);
            // Objects that have since been given a parent no longer count as roots, and roots of
            // unloaded scenes are left out.
            return Scenes.roots.Where(g => g.transform.parent == null && SceneManager.loadedScenes.Contains(g.scene)).ToList();
        }

        // A root object by name, then down by child names.
        GameObject Lookup(string path)
        {
            string[] parts = path.Split('/');
            // For "Traps/Up", "Traps" is matched among the roots, first in creation order, and
            // "Up" is passed to Transform.Find; a path of one part returns the root itself.
            GameObject go = Roots().FirstOrDefault(g => g.name == parts[0]);
            go = parts.Length == 1 ? go : go?.transform.Find(string.Join("/", parts.Skip(1)))?.gameObject;
            if (go == null)
            {
                Say("there is no object " + path);
            }
            return go;
        }

        void Move(string path, float x, float y)
        {
            GameObject go = Lookup(path);
            if (go != null)
            {
                // Only x and y change; z is kept, so the camera's -10 depth, for one, survives a
                // move.
                go.transform.position = new Vector3(x, y, go.transform.position.z);
                Say(path + " at " + V(go.transform.position));
            }
        }

        void Touch(string pathA, string pathB)
        {
            // Both paths are looked up before the check, so each missing one is reported.
            GameObject a = Lookup(pathA), b = Lookup(pathB);
            if (a == null || b == null)
            {
                return;
            }
            // 3D needs a Rigidbody on either side and a Rigidbody2D on neither: Player2 against
            // Spike gives 3D, Player1 against Player2 gives 2D, and two objects with no body give
            // 2D.
            bool threeD = (Has<Rigidbody>(a) || Has<Rigidbody>(b)) && !Has<Rigidbody2D>(a) && !Has<Rigidbody2D>(b);
            Say("contact " + pathA + " - " + pathB + (threeD ? " (3D)" : " (2D)"));
            // Each side gets its own message with the other as its partner, a first, then b.
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                // Built outside the lambda, so each call sends the collision made for that side.
                object collision = threeD ? new Collision(other) : new Collision2D(other);
                Engine.Call(() => self.SendMessage(threeD ? "OnCollisionEnter" : "OnCollisionEnter2D", collision));
            }
        }

        static bool Has<T>(GameObject go)
        {
            return go.GetComponent<T>() != null;
        }

        void Friend(string name, string mode, long score)
        {
            // An empty result from NameConvert is taken as no leaderboard, and no friend is added.
            string board = DataHelper.NameConvert(mode);
            if (board == string.Empty)
            {
                Say(mode + " has no leaderboard");
                return;
            }
            PlayGamesPlatform.Instance.AddFriend(name, board, score);
            Say("friend " + name + " has " + score + " on " + board);
        }

        void Show(string path)
        {
            // The header line is printed even when the path is not found.
            Say("scenes " + string.Join(", ", SceneManager.loadedScenes) + " | time " + F(Time.time) + " | timeScale " + F(Time.timeScale)
                + " | gravity2D " + V(Physics2D.gravity) + " | gravity3D " + V(Physics.gravity) + " | language " + LocalizationManager.CurrentLanguage);
            GameObject go = path == null ? null : Lookup(path);
            // Keeps the path up to its last slash so the lines printed read as full paths:
            // "Traps/Up" gives the prefix "Traps/" and the line "Traps/Up:...".
            string prefix = path == null || !path.Contains('/') ? "" : path.Substring(0, path.LastIndexOf('/') + 1);
            // A found object is shown alone, no path shows every root, and a path not found shows
            // nothing after the header and Lookup's message.
            foreach (GameObject root in go != null ? new List<GameObject> { go } : path == null ? Roots() : new List<GameObject>())
            {
                ShowTree(root.transform, prefix);
            }
        }

        void ShowTree(Transform t, string prefix)
        {
            // An inactive object hides its whole subtree, since its children are never visited.
            if (t.gameObject.activeInHierarchy)
            {
                string shown = Describe(t.gameObject);
                // An object with nothing to describe prints no line, but its children are still
                // walked with the longer prefix.
                if (shown.Length > 0)
                {
                    // Line breaks in text become " / " so each object stays on one line.
                    Say("  " + prefix + t.name + ":" + shown.Replace("\n", " / "));
                }
                for (int i = 0; i < t.childCount; i++)
                {
                    ShowTree(t.GetChild(i), prefix + t.name + "/");
                }
            }
        }

        // What an object shows, in words.
        static string Describe(GameObject go)
        {
            var s = new StringBuilder();
            void Part<T>(Func<T, string> describe)
            {
                // The type test and the null test together skip a component that is absent,
                // whichever way GetComponent reports it; the order of the Part calls below fixes
                // the order of words.
                if (go.GetComponent<T>() is T component && component != null)
                {
                    s.Append(" " + describe(component));
                }
            }
            Part<Text>(t => "text \"" + t.text + "\" " + C(t.color));
            Part<TextMesh>(t => "text \"" + t.text + "\" " + C(t.color));
            Part<Image>(i => "image " + C(i.color) + Name(i.sprite));
            Part<SpriteRenderer>(r => "sprite " + C(r.color) + Name(r.sprite));
            Part<CanvasGroup>(g => "alpha " + F(g.alpha));
            Part<Trap>(t => "trap " + t.type + " size " + t.size);
            Part<Rigidbody2D>(r => "velocity " + V(r.velocity) + " gravityScale " + F(r.gravityScale));
            Part<Rigidbody>(r => "velocity3D " + V(r.velocity));
            Part<LineRenderer>(l => "line" + (l.enabled ? "" : " off") + string.Concat(Enumerable.Range(0, l.positionCount).Select(i => " " + V(l.GetPosition(i)))));
            Part<Camera>(c => "camera size " + F(c.orthographicSize) + " background " + C(c.backgroundColor));
            Part<Shadow>(h => "shadow " + V(h.effectDistance));
            Part<AudioSource>(a => a.isPlaying ? "music playing" : "music stopped");
            Part<Dropdown>(d => "dropdown [" + string.Join(", ", d.options.Select(o => o.text)) + "] value " + d.value);
            // Only tweens on this object itself; a child's tweens appear on the child's own line,
            // not twice.
            foreach (DOTweenAnimation anim in go.GetComponentsInChildren<DOTweenAnimation>().Where(a => a.gameObject == go))
            {
                s.Append(" tween \"" + anim.id + "\" " + (anim.isPlaying ? "playing" : "stopped"));
            }
            // Where it is, when it stands off or turned from its parent (or the origin).
            Transform t = go.transform;
            // Position is added only to objects that already showed something, and only when
            // offset or turned: the Player at local (540, 60) gets " at (540, 60)", a label at its
            // parent's origin gets nothing.
            if (s.Length > 0 && (t.localPosition != Vector3.zero || t.localEulerAngles.z != 0))
            {
                s.Append(" at " + V(t.position) + (t.eulerAngles.z != 0 ? " angle " + F(t.eulerAngles.z) : ""));
            }
            return s.ToString();
        }

        static string Name(Sprite sprite)
        {
            return sprite == null ? "" : " " + sprite.name;
        }

        static float N(string text)
        {
            return float.Parse(text, Inv);
        }

        static string F(float value)
        {
            // At most two decimals and no trailing zeros: 1.5 prints "1.5", 2 prints "2", 0.333
            // prints "0.33".
            return value.ToString("0.##", Inv);
        }

        static string V(Vector3 v)
        {
            // z is dropped when zero so flat positions print as pairs, (540, 960); the camera
            // prints (540, 960, -10).
            return "(" + F(v.x) + ", " + F(v.y) + (v.z != 0 ? ", " + F(v.z) : "") + ")";
        }

        static string C(Color c)
        {
            // Converting to Color32 gives 0 to 255 channels, so Color.white prints
            // rgba(255,255,255,255).
            Color32 c32 = c;
            return "rgba(" + c32.r + "," + c32.g + "," + c32.b + "," + c32.a + ")";
        }
    }
}
