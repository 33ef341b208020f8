// Stand-in for the Unity engine (UnityEngine): the host that runs frames (Engine), coroutines, Time, Screen, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One control recorded by a GUI pass: Kind is Button, Label, TextField, TextArea, Box or Window.</summary>
    public sealed record GuiControl(string Kind, string Text);

    /// <summary>The host: plays Unity's part (scene, frames, GUI passes, queued input).</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(string, int)> queuedClicks = new List<(string, int)>();
        static readonly Dictionary<int, string> queuedTexts = new Dictionary<int, string>();
        static List<(string, int)> passClicks = new List<(string, int)>();
        static readonly Dictionary<string, int> drawnButtons = new Dictionary<string, int>();
        static Dictionary<int, string> passTexts = new Dictionary<int, string>();
        static List<GuiControl> drawing = new List<GuiControl>(), lastScreen = new List<GuiControl>();
        static int textIndex;
        static bool mouseBefore;
        static Action sceneBuild;
        static bool sceneLoading;

        public static bool MouseDown;
        public static int TouchCount;

        public static IReadOnlyList<GuiControl> Screen => lastScreen;
        public static IEnumerable<GameObject> Roots => roots.ToArray();

        /// <summary>Makes the n-th button (from 1) drawn with this label in the next GUI pass return true, once.</summary>
        public static void Click(string label, int n = 1) => queuedClicks.Add((label, n));

        /// <summary>Replaces the text of the index-th text field/area (0-based) of the next GUI pass.</summary>
        public static void Type(int index, string text) => queuedTexts[index] = text;

        /// <summary>The scene build that SceneManager.LoadScene runs again.</summary>
        public static void RegisterScene(Action build) => sceneBuild = build;

        internal static void LoadScene() => sceneLoading = true;

        static void DestroyScene()
        {
            // OnDisable may create objects while the scene is torn down (UnityUpdater.Ins): destroy those too.
            for (int round = 0; round < 10 && roots.Count > 0; round++)
                foreach (GameObject go in roots.ToArray()) Object.DestroyObject(go);
            roots.Clear();
            coroutines.Clear();
        }

        public static void Reset()
        {
            DestroyScene();
            sceneBuild = null;
            sceneLoading = false;
            windows.Clear();
            queuedClicks.Clear();
            queuedTexts.Clear();
            passClicks.Clear();
            passTexts.Clear();
            drawing = new List<GuiControl>();
            lastScreen = new List<GuiControl>();
            Time.time = Time.deltaTime = 0;
            Time.frameCount = 0;
            MouseDown = mouseBefore = false;
            Input.down = Input.up = Input.held = false;
            TouchCount = 0;
            Application.platform = RuntimePlatform.WindowsPlayer;
        }

        /// <summary>One frame: Start, Update, due coroutines, one GUI pass, end-of-frame coroutines.</summary>
        public static void Step(float deltaTime = 1f / 30)
        {
            if (sceneLoading)
            {
                sceneLoading = false;
                DestroyScene();
                sceneBuild?.Invoke();
            }
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Input.held = MouseDown;
            Input.down = MouseDown && !mouseBefore;
            Input.up = !MouseDown && mouseBefore;
            mouseBefore = MouseDown;

            for (int round = 0; round < 100; round++)
            {
                List<Behaviour> fresh = LiveBehaviours().FindAll(b => !b.started);
                if (fresh.Count == 0) break;
                foreach (Behaviour b in fresh)
                {
                    if (b.started || !b.isLive) continue;
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
                }
            }
            SendToAll("Update");

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.wait is WaitForEndOfFrame) continue;
                if (!Alive(c) || c.frame >= Time.frameCount) continue;
                if (c.wait is WaitForSeconds && Time.time < c.until) continue;
                if (c.wait is WWW www && !www.isDone) continue;
                Advance(c);
            }

            drawing = new List<GuiControl>();
            textIndex = 0;
            passClicks = new List<(string, int)>(queuedClicks);
            drawnButtons.Clear();
            passTexts = new Dictionary<int, string>(queuedTexts);
            queuedClicks.Clear();
            queuedTexts.Clear();
            SendToAll("OnGUI");
            foreach (Action window in windows.ToArray())
            {
                try { window(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            windows.Clear();
            lastScreen = drawing;
            foreach ((string label, int n) in passClicks) Console.WriteLine("(no button: " + label + " " + n + ")");
            foreach (int n in passTexts.Keys) Console.WriteLine("(no text field " + n + ")");
            passClicks.Clear();
            passTexts.Clear();

            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame && Alive(c)) Advance(c);
        }

        // ---- GUI pass support (used by GUI/GUILayout) ----
        static readonly List<Action> windows = new List<Action>();
        internal static void Window(Action draw) => windows.Add(draw);

        internal static void Record(string kind, string text) => drawing.Add(new GuiControl(kind, text ?? ""));

        internal static bool Button(string label)
        {
            Record("Button", label);
            drawnButtons[label] = drawnButtons.TryGetValue(label, out int drawn) ? drawn + 1 : 1;
            int i = passClicks.IndexOf((label, drawnButtons[label]));
            if (i < 0) return false;
            passClicks.RemoveAt(i);
            return true;
        }

        internal static string Text(string kind, string text)
        {
            int n = textIndex++;
            if (passTexts.TryGetValue(n, out string typed))
            {
                passTexts.Remove(n);
                text = typed;
            }
            Record(kind, text);
            return text;
        }

        // ---- scene ----
        internal static List<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject go in roots.ToArray()) AddTree(go, all);
            return all;
        }

        static void AddTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            for (int i = 0; i < go.transform.childCount; i++) AddTree(go.transform.GetChild(i).gameObject, all);
        }

        static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in roots.ToArray()) go.CollectBehaviours(list, true);
            return list.FindAll(b => b.isLive);
        }

        static void SendToAll(string message)
        {
            foreach (Behaviour b in LiveBehaviours())
                if (b.started && b.isLive) Send(b, message);
        }

        /// <summary>Calls the parameterless method of that name (any visibility); exceptions are logged.</summary>
        internal static object Send(Behaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static bool Alive(Coroutine c)
        {
            if (c.owner && c.owner.gameObject.activeInHierarchy) return true;
            c.done = true;
            coroutines.Remove(c);
            return false;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        /// <summary>
        /// time, deltaTime and frameCount change only in Engine.Step, by that step's deltaTime
        /// (1/30 s by default). In Unity they follow real frame durations.
        /// </summary>
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 720 by 1280 in this stub, while Unity reports the actual
        /// screen or window size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Input
    {
        internal static bool down, up, held;
        /// <summary>
        /// Only button 0 is ever reported in this stub. Unity also reports buttons 1 and 2, the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;
        /// <summary>
        /// This returns whatever Engine.TouchCount was set to, not real touches as in Unity.
        /// </summary>
        public static int touchCount => Engine.TouchCount;
    }
}
