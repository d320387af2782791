// Plain stand-in for the Unity player loop: a fixed-step frame loop that calls the lifecycle in
// Unity's order, resumes coroutines, runs Invoke timers, completes web requests, and reads typed
// commands (show, click, tap, type, wait, quit) between frames. Not the engine: nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances time by this fixed step, so Time.deltaTime is always 1/30 s here,
        /// unlike Unity, where it follows the measured frame time.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Raised once a frame with deltaTime, after Update, coroutines and Invoke (tweens and timers tick here).</summary>
        public static event Action<float> OnFrame;
        /// <summary>Raised by Reset so the plugin replacements drop their state.</summary>
        public static event Action OnReset;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Action> pending = new List<Action>();
        static readonly List<(float at, Action act)> timers = new List<(float, Action)>();
        static readonly Dictionary<int, string[]> scenes = new Dictionary<int, string[]>();
        static bool inFrame, quit;
        static int sceneToLoad = -1;

        public static void RegisterScene(int index, params string[] viewPaths) => scenes[index] = viewPaths;

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToArray())
                foreach (var t in r.gameObject.GetComponentsInChildren<Transform>(true)) yield return t.gameObject;
        }

        internal static void Later(float t, Action a) => timers.Add((Time.time + t, a));

        static MethodInfo Method(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        // Calls a message method by name, as Unity does; an exception is logged and the loop goes on.
        internal static void Call(MonoBehaviour mb, string method)
        {
            var m = Method(mb.GetType(), method);
            if (m == null) return;
            try
            {
                var r = m.Invoke(mb, null);
                // Any message that returns an IEnumerator runs as a coroutine here, while Unity
                // does this for Start but not for Update or LateUpdate.
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException?.ToString()); }
        }

        internal static void Created(Component c)
        {
            // An audio source set to play on awake starts when its object comes live.
            if (c is AudioSource a && a.playOnAwake && c.gameObject.activeInHierarchy) a.Play();
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        // Registers and wakes every behaviour of a freshly built live tree.
        internal static void WakeTree(GameObject root)
        {
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
                foreach (var c in t.gameObject.components.ToArray()) Created(c);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            foreach (var mb in g.GetComponentsInChildren<MonoBehaviour>(true).ToArray())
            {
                if (!ActiveBelow(mb.gameObject, g)) continue;
                if (nowActive) Wake(mb);
                else if (mb.awoken && mb.enabled) { Call(mb, "OnDisable"); mb.StopAllCoroutines(); }
            }
        }

        // Whether g and its parents below top are active themselves.
        static bool ActiveBelow(GameObject g, GameObject top)
        {
            for (var t = g.transform; t != null; t = t.parent) { if (t.gameObject == top) return true; if (!t.gameObject.active) return false; }
            return true;
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c && !(o is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.isActiveAndEnabled) Call(mb, "OnDisable");
                    if (mb.awoken) Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var g = o as GameObject ?? (o as Transform)?.gameObject;
            if (g == null) { o.destroyed = true; return; }
            foreach (var t in g.GetComponentsInChildren<Transform>(true).Reverse())
            {
                foreach (var comp in t.gameObject.components.ToArray()) if (!(comp is Transform)) DestroyNow(comp);
                t.gameObject.destroyed = true; t.destroyed = true;
            }
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            roots.Remove(g.transform);
        }

        // Runs a coroutine until its next wait; nested IEnumerators run inside it.
        internal static void Advance(Coroutine co)
        {
            co.frame = Time.frameCount;
            while (!co.done && co.stack.Count > 0)
            {
                if (co.waitFor != null && !co.waitFor.done) return;
                if (co.waitUntil > Time.time + 1e-4f) return;
                co.waitFor = null;
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogError(ex.ToString()); more = false; co.stack.Clear(); }
                if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case Coroutine c: co.waitFor = c; return;
                    case IEnumerator e: co.stack.Push(e); continue;
                    case AsyncOperation op: co.waitFor = op.coroutine; return;
                    // Unity's WaitForEndOfFrame resumes later in the same frame, but here yield
                    // return null and any other unhandled value (WaitForEndOfFrame and
                    // WaitForFixedUpdate included) just wait until the next frame.
                    default: return;
                }
            }
            co.done = true;
            co.owner?.coroutines.Remove(co);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.started && mb.isActiveAndEnabled;

        static void Frame()
        {
            inFrame = true;
            foreach (var p in pending.ToArray()) { pending.Remove(p); p(); }
            Time.frameCount++;
            Time.deltaTime = FrameTime;
            Time.time = (float)((Time.frameCount - 1) * (double)FrameTime);
            for (bool again = true; again;)
            {
                again = false;
                foreach (var mb in behaviours.ToArray())
                    if (!mb.destroyed && !mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = again = true; Call(mb, "Start"); }
            }
            foreach (var mb in behaviours.ToArray()) if (Live(mb)) Call(mb, "Update");
            foreach (var mb in behaviours.ToArray())
                foreach (var co in mb.coroutines.ToArray())
                    if (!mb.destroyed && !co.done && co.frame < Time.frameCount) Advance(co);
            foreach (var mb in behaviours.ToArray())
                foreach (var inv in mb.invokes.ToArray())
                {
                    if (mb.destroyed || inv.at > Time.time + 1e-4f || !mb.invokes.Contains(inv)) continue;
                    mb.invokes.Remove(inv);
                    if (inv.repeat >= 0) mb.invokes.Add((inv.name, inv.at + Math.Max(inv.repeat, FrameTime), inv.repeat));
                    var m = Method(mb.GetType(), inv.name);
                    if (m == null) { Debug.LogError("Invoke: no method " + inv.name + " on " + mb.GetType().Name); continue; }
                    try { m.Invoke(mb, null); } catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException?.ToString()); }
                }
            foreach (var t in timers.ToArray()) if (t.at <= Time.time + 1e-4f) { timers.Remove(t); t.act(); }
            foreach (var mb in behaviours.ToArray()) if (Live(mb)) Call(mb, "LateUpdate");
            OnFrame?.Invoke(FrameTime);
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            inFrame = false;
            if (sceneToLoad >= 0) { int s = sceneToLoad; sceneToLoad = -1; LoadNow(s); }
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames && !quit; i++) Frame();
        }

        public static void Reset()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r.gameObject);
            roots.Clear(); behaviours.Clear(); destroyQueue.Clear(); timers.Clear(); pending.Clear(); scenes.Clear();
            Time.time = 0; Time.frameCount = 0;
            quit = false; sceneToLoad = -1;
            Resources.cache.Clear();
            ViewLoader.Clear();
            PlayerPrefs.Forget();
            Random.InitState(1);
            OnReset?.Invoke();
        }

        internal static void RequestQuit()
        {
            foreach (var mb in behaviours.ToArray()) if (!mb.destroyed && mb.awoken) Call(mb, "OnApplicationQuit");
            quit = true;
        }

        // Inside a frame the scene changes after it, as in Unity; outside one at once.
        internal static void LoadScene(int index)
        {
            if (inFrame) sceneToLoad = index; else LoadNow(index);
        }

        static void LoadNow(int index)
        {
            foreach (var r in roots.ToArray()) if (!r.gameObject.keep) DestroyNow(r.gameObject);
            if (!scenes.TryGetValue(index, out var views)) { Debug.LogError("Scene " + index + " is not registered"); return; }
            var made = new List<GameObject>();
            foreach (var v in views)
            {
                var tops = ViewLoader.Tops(v);
                if (tops == null) { Debug.LogError("Scene view not found: " + v); continue; }
                made.AddRange(GameObject.CloneAll(tops, null));
            }
            foreach (var g in made) WakeTree(g);
        }

        // "Root/child/..." from a root name; the first match among active objects. "name[N]" takes
        // the Nth (from 0) active one of that name among its siblings, e.g. cloned list rows.
        internal static Transform FindActive(string path)
        {
            var parts = path.Trim('/').Split('/');
            Transform Walk(IEnumerable<Transform> ts, int i)
            {
                var m = System.Text.RegularExpressions.Regex.Match(parts[i], @"^(.*)\[(\d+)\]$");
                string name = m.Success ? m.Groups[1].Value : parts[i];
                var same = ts.Where(t => t.gameObject.active && t.name == name);
                if (m.Success) same = same.Skip(int.Parse(m.Groups[2].Value)).Take(1);
                foreach (var t in same.ToList())
                {
                    if (i == parts.Length - 1) return t;
                    var f = Walk(t.children.ToArray(), i + 1);
                    if (f != null) return f;
                }
                return null;
            }
            return Walk(roots.ToArray(), 0);
        }

        static void Show(Transform t, int depth, TextWriter output)
        {
            if (!t.gameObject.active) return;
            string text = t.GetComponent<UI.InputField>()?.text ?? t.GetComponent<UI.Text>()?.text;
            output.WriteLine(new string(' ', depth * 2) + t.name + (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : ""));
            foreach (var c in t.children.ToArray()) Show(c, depth + 1, output);
        }

        /// <summary>Runs one typed command (show, click, tap, type, wait, quit); false for quit.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            string arg = parts.Length > 1 ? parts[1].Trim() : null;
            Transform target = arg == null ? null : FindActive(arg);
            try
            {
                switch (parts[0])
                {
                    case "quit": return false;
                    case "wait":
                        if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var s)) { output.WriteLine("usage: wait <seconds>"); return true; }
                        RunSeconds(s);
                        return true;
                    case "show":
                        if (arg != null) { if (target == null) output.WriteLine("not found: " + arg); else Show(target, 0, output); return true; }
                        // The UI roots (canvas and screens); the world objects, whose texts sit on
                        // world-space canvases, are shown by path.
                        foreach (var r in roots.ToArray())
                            if (r.GetComponentsInChildren<UI.Graphic>(true).Any(g => g.GetComponentInParent<Canvas>()?.renderMode != RenderMode.WorldSpace)) Show(r, 0, output);
                        return true;
                    case "click":
                    {
                        if (target == null) { output.WriteLine("not found: " + arg); return true; }
                        var b = target.GetComponent<UI.Button>();
                        var tg = target.GetComponent<UI.Toggle>();
                        if (b != null) b.onClick.Invoke();
                        else if (tg != null) tg.isOn = !tg.isOn;
                        else output.WriteLine("no button or toggle: " + arg);
                        return true;
                    }
                    case "type":
                    {
                        // type <path> = <text>: paths may hold spaces, so the split is at the first " = ".
                        int eq = arg?.IndexOf(" = ") ?? -1;
                        var field = eq < 0 ? null : FindActive(arg.Substring(0, eq).Trim())?.GetComponent<UI.InputField>();
                        if (field == null) { output.WriteLine(eq < 0 ? "usage: type <path> = <text>" : "no input field: " + arg.Substring(0, eq).Trim()); return true; }
                        field.text = arg.Substring(eq + 3);
                        return true;
                    }
                    case "tap":
                    {
                        if (target == null) { output.WriteLine("not found: " + arg); return true; }
                        // The Lean Touch replacement sets TapHandler (to its RaiseFingerUp) once anything listens.
                        if (TapHandler == null) { output.WriteLine("no touch input"); return true; }
                        Vector3 p = Camera.main != null ? Camera.main.WorldToScreenPoint(target.position) : target.position;
                        TapHandler(new Vector2(p.x, p.y));
                        return true;
                    }
                    default: output.WriteLine("unknown command: " + line.Trim()); return true;
                }
            }
            catch (Exception e)
            {
                output.WriteLine("error: " + ((e as TargetInvocationException)?.InnerException ?? e).Message);
                return true;
            }
        }

        /// <summary>Called by `tap` with the screen position of the tapped object (Lean.Touch.LeanTouch.RaiseFingerUp).</summary>
        public static Action<Vector2> TapHandler;

        /// <summary>Runs one frame, then the typed commands with a frame after each, until quit or end of input; then quits as a player does (OnApplicationQuit).</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            Frame();
            string line;
            while (!quit && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                if (!Execute(line, output)) break;
                Frame();
                output.Flush();
            }
            if (!quit) RequestQuit();
            output.Flush();
        }
    }

    public static class Time
    {
        /// <summary>
        /// These fields are public and writable in this stub, whereas Unity's Time.time, deltaTime
        /// and frameCount are read-only.
        /// </summary>
        public static float time, deltaTime = Engine.FrameTime;
        public static int frameCount;
    }

    public static class Debug
    {
        /// <summary>
        /// Every log line goes to standard error as plain text, with a "warning: " or "error: "
        /// prefix, and no stack trace is recorded as Unity's console does.
        /// </summary>
        public static void Log(object o) => Console.Error.WriteLine(o);
        public static void LogFormat(string f, params object[] a) => Console.Error.WriteLine(string.Format(f, a));
        public static void LogWarning(object o) => Console.Error.WriteLine("warning: " + o);
        public static void LogWarningFormat(string f, params object[] a) => LogWarning(string.Format(f, a));
        public static void LogError(object o) => Console.Error.WriteLine("error: " + o);
        public static void LogErrorFormat(string f, params object[] a) => LogError(string.Format(f, a));
    }
}
