// Stand-in for Unity's player loop, time, coroutines and scene loading. Not the real engine: the
// example (or a test) registers a builder for each scene and drives frames of 0.02 s with Tick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float StepSeconds = 0.02f;
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // What the phone would have shown or said: loads, ads, links, vibration, exceptions.
        public static readonly List<string> reports = new List<string>();

        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        // Active objects in loaded scenes, in creation order.
        internal static IEnumerable<GameObject> LiveObjects
        {
            get { return GameObject.all.Where(g => g.activeInHierarchy && SceneManager.IsLoaded(g.scene)); }
        }

        public static void Report(string line)
        {
            reports.Add(line);
        }

        // Runs a script callback; an exception is reported and the game goes on, as in Unity.
        public static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Report("exception: " + e.GetType().Name + ": " + e.Message);
            }
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - StepSeconds / 2; t += StepSeconds)
            {
                Tick();
            }
        }

        public static void Tick()
        {
            Time.unscaledTime += StepSeconds;
            // Every frame lasts exactly StepSeconds, scaled by timeScale; Unity's deltaTime is the
            // measured time of the last frame.
            Time.deltaTime = StepSeconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = LiveObjects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in live.Where(s => !s.started))
            {
                if (IsRunning(script) && script.awakened)
                {
                    script.started = true;
                    Call(() =>
                    {
                        if (Invoke(script, "Start", null) is IEnumerator routine)
                        {
                            StartCoroutine(script, routine);
                        }
                    });
                }
            }
            live = live.Where(s => s.started).ToList();
            // As in Unity, physics steps stop while time is paused.
            if (Time.timeScale > 0)
            {
                // Exactly one FixedUpdate runs per Tick; Unity runs as many as the elapsed game
                // time needs, which may be zero or several.
                Send(live, "FixedUpdate");
            }
            // No LateUpdate pass follows Update here, unlike Unity.
            Send(live, "Update");
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (Time.unscaledTime + 0.0001f >= routine.resumeAt)
                {
                    Advance(routine);
                }
            }
            DG.Tweening.DOTween.Update(Time.deltaTime);
            SceneManager.ProcessLoads();
        }

        private static void Send(List<MonoBehaviour> scripts, string method)
        {
            foreach (MonoBehaviour script in scripts)
            {
                if (IsRunning(script))
                {
                    Call(() => Invoke(script, method, null));
                }
            }
        }

        private static bool IsRunning(MonoBehaviour script)
        {
            return !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        private static void Advance(Routine routine)
        {
            bool more = false;
            Call(() => more = routine.body.MoveNext());
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            // Any other yielded value, a nested IEnumerator or Coroutine included, resumes one
            // frame later; Unity would wait for a nested coroutine to finish.
            var wait = routine.body.Current as WaitForSecondsRealtime;
            routine.resumeAt = Time.unscaledTime + (wait == null ? StepSeconds : wait.seconds);
        }

        // Calls a method by name, private too, with no argument or the one given; null when absent.
        internal static object Invoke(object target, string name, object argument)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                return null;
            }
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            return method.Invoke(target, arguments);
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        // Awake then OnEnable, once, when the component is on an active object in a loaded scene.
        internal static void Wake(Component component)
        {
            GameObject go = component.gameObject;
            if (component.awakened || !go.activeInHierarchy || !SceneManager.IsLoaded(go.scene) || go.scene == SceneManager.building)
            {
                return;
            }
            component.awakened = true;
            Call(() => Invoke(component, "Awake", null));
            if (!(component is Behaviour behaviour) || behaviour.enabled)
            {
                Call(() => Invoke(component, "OnEnable", null));
            }
        }

        // Wakes an object and its children; when enabling again, OnEnable runs for the awake ones.
        internal static void Awaken(GameObject go, bool enabling)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToList())
            {
                if (component.awakened && enabling)
                {
                    Call(() => Invoke(component, "OnEnable", null));
                }
                Wake(component);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Awaken(child.gameObject, enabling);
            }
        }

        // Tests: destroys everything and puts every stand-in back as at the start of the process.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToList())
            {
                go.DestroyTree();
            }
            SceneManager.Reset();
            routines.Clear();
            reports.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = 0;
            Time.timeScale = 1;
            Random.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Screen.Reset();
            Physics.Reset();
            Physics2D.Reset();
            Social.Reset();
            Advertisements.Advertisement.Reset();
            Purchasing.IAPButton.IAPButtonStoreManager.Reset();
            I2.Loc.LocalizationManager.Reset();
            DG.Tweening.DOTween.Reset();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float timeScale { get; set; } = 1;

        public static float fixedDeltaTime
        {
            // Read-only and always StepSeconds here, while Unity lets scripts set fixedDeltaTime.
            get { return Engine.StepSeconds; }
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<(string, LoadSceneMode)> pending = new List<(string, LoadSceneMode)>();
        public static readonly List<string> loadedScenes = new List<string>();
        internal static string activeScene;
        internal static string building;

        // Stub-only: scenes are not files here; the example registers a builder for each name.
        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        // Loads run in order at the end of the frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            pending.Add((sceneName, mode));
        }

        internal static bool IsLoaded(string sceneName)
        {
            return sceneName != null && loadedScenes.Contains(sceneName);
        }

        internal static void ProcessLoads()
        {
            while (pending.Count > 0)
            {
                (string name, LoadSceneMode mode) = pending[0];
                pending.RemoveAt(0);
                if (!builders.TryGetValue(name, out Action build))
                {
                    Engine.Report("exception: scene '" + name + "' is not in the build");
                    continue;
                }
                Engine.Report("scene loaded: " + name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && IsLoaded(g.scene)).ToList())
                    {
                        go.DestroyTree();
                    }
                    loadedScenes.Clear();
                    activeScene = name;
                }
                loadedScenes.Add(name);
                building = name;
                Engine.Call(build);
                building = null;
                foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && g.scene == name).ToList())
                {
                    Engine.Awaken(go, false);
                }
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            loadedScenes.Clear();
            activeScene = building = null;
        }
    }
}
