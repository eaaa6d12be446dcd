// Stand-in for Unity's player loop and its static services: Engine (the loop), Time, Application, PlayerPrefs, Input, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
    public static class Engine {
        public const int FPS = 60;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<GameObject> prefabs = new List<GameObject>();
        public static List<GameObject> Roots => roots;
        public static List<Exception> Errors { get; } = new List<Exception>();

        internal static bool building, purge;
        internal static double cur, now;
        internal static int frames, fixedSteps, pending = -1;
        internal static float dt = 1f / FPS;
        static long tick;
        static List<MonoBehaviour> starts = new List<MonoBehaviour>();
        static readonly List<(MonoBehaviour m, Action a)> fixedL = new List<(MonoBehaviour, Action)>(), updateL = new List<(MonoBehaviour, Action)>(), lateL = new List<(MonoBehaviour, Action)>();
        static readonly List<Coroutine> cos = new List<Coroutine>();
        static readonly List<(Object o, double due)> later = new List<(Object, double)>();
        static List<Object> doomed = new List<Object>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();

        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static int SceneCount => scenes.Count;

        public static void Reset() {
            foreach (var g in roots.ToArray()) Kill(g);
            foreach (var g in prefabs) Kill(g);
            roots.Clear(); prefabs.Clear(); scenes.Clear(); starts.Clear(); fixedL.Clear(); updateL.Clear(); lateL.Clear();
            cos.Clear(); later.Clear(); doomed.Clear(); colliders.Clear(); bodies.Clear(); Errors.Clear();
            Physics.contacts.Clear();
            cur = now = 0; frames = fixedSteps = 0; tick = 0; pending = -1; dt = 1f / FPS; building = false;
            Input.axes.Clear(); AudioListener.volume = 1; Time.timeScale = 1; PlayerPrefs.Forget();
            Application.loadedLevel = 0; Application.loadedLevelName = null;
        }

        public static void Boot(string scene) { Load(SceneIndex(scene)); Step(); }
        public static void Frame() { frames++; now = frames / (double)FPS; Step(); }
        public static void Run(float seconds) { for (int i = Mathf.RoundToInt(seconds * FPS); i > 0; i--) Frame(); }

        public static GameObject Prefab(string name) {
            var g = new GameObject(name);
            roots.Remove(g); g.template = true; prefabs.Add(g);
            return g;
        }

        static void Step() {
            tick++;
            // Time here advances by frame count, not the clock: each Frame adds 1/60 s and fixed
            // steps of 0.02 s run until they catch up, so the frame at now 0.05 runs steps up to
            // 0.04, while Unity paces both by real time.
            while ((fixedSteps + 1) * 0.02 <= now + 1e-9) {
                fixedSteps++; cur = fixedSteps * 0.02; dt = 0.02f;
                RunStarts(); Call(fixedL); Physics.Step(dt);
            }
            cur = now; dt = 1f / FPS;
            RunStarts(); Call(updateL); Resume(); Call(lateL);
            var due = later.FindAll(x => x.due <= now + 1e-6);
            later.RemoveAll(x => x.due <= now + 1e-6);
            foreach (var x in due) Kill(x.o);
            KillDoomed();
            if (pending >= 0) { int p = pending; pending = -1; Load(p); }
            if (purge) {
                purge = false;
                fixedL.RemoveAll(x => x.m.dead); updateL.RemoveAll(x => x.m.dead); lateL.RemoveAll(x => x.m.dead);
                colliders.RemoveAll(c => c.dead); bodies.RemoveAll(b => b.dead);
            }
        }

        static void Load(int i) {
            foreach (var g in roots.ToArray()) if (!g.keep) Kill(g);
            Application.loadedLevel = i; Application.loadedLevelName = scenes[i].name;
            building = true;
            try { scenes[i].build(); } finally { building = false; }
            foreach (var g in roots.ToArray()) Activate(g);
            KillDoomed(); // what the new scene destroyed in Awake goes before its first frame
        }

        static void KillDoomed() {
            while (doomed.Count > 0) { var l = doomed; doomed = new List<Object>(); foreach (var o in l) Kill(o); }
        }

        internal static void AddRoot(GameObject g) {
            int i = roots.Count;
            while (i > 0 && roots[i - 1].id > g.id) i--;
            roots.Insert(i, g);
        }
        internal static List<GameObject> Active() {
            var l = new List<GameObject>();
            foreach (var r in roots) if (r.activeInHierarchy) r.Collect(l, false);
            return l;
        }
        internal static void Attach(Component c, GameObject g) {
            c.go = g; g.comps.Add(c);
            if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody rb) bodies.Add(rb);
        }

        // ---- messages
        internal sealed class Msgs {
            static readonly Dictionary<Type, Msgs> cache = new Dictionary<Type, Msgs>();
            public MethodInfo awake, enable, disable, start, fixedUpdate, update, lateUpdate, enter, stay, destroy;
            public static Msgs Of(Type t) {
                if (!cache.TryGetValue(t, out var m)) cache[t] = m = new Msgs(t);
                return m;
            }
            Msgs(Type t) {
                awake = Find(t, "Awake"); enable = Find(t, "OnEnable"); disable = Find(t, "OnDisable"); start = Find(t, "Start");
                fixedUpdate = Find(t, "FixedUpdate"); update = Find(t, "Update"); lateUpdate = Find(t, "LateUpdate");
                // Only these messages are looked up, so OnTriggerExit and collision messages never
                // reach scripts here, unlike Unity.
                enter = Find(t, "OnTriggerEnter", typeof(Collider)); stay = Find(t, "OnTriggerStay", typeof(Collider)); destroy = Find(t, "OnDestroy");
            }
            static MethodInfo Find(Type t, string n, params Type[] args) {
                for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    var mi = t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                    if (mi != null) return mi;
                }
                return null;
            }
        }

        internal static void Report(Exception e) {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }
        internal static void Send(MonoBehaviour m, MethodInfo mi, object arg = null) {
            if (mi == null) return;
            try { if (mi.Invoke(m, arg == null ? null : new[] { arg }) is IEnumerator e) StartCo(m, e); } catch (Exception e) { Report(e); }
        }
        static void Call(List<(MonoBehaviour m, Action a)> l) {
            for (int i = 0, n = l.Count; i < n; i++) {
                var (m, a) = l[i];
                if (m.started && !m.dead && m.on && m.go.activeInHierarchy)
                    try { a(); } catch (Exception e) { Report(e); }
            }
        }
        static void Hook(List<(MonoBehaviour, Action)> l, MonoBehaviour m, MethodInfo mi) {
            if (mi != null) l.Add((m, mi.ReturnType == typeof(void) ? (Action)mi.CreateDelegate(typeof(Action), m) : () => mi.Invoke(m, null)));
        }
        static void RunStarts() {
            if (starts.Count == 0) return;
            var l = starts; starts = new List<MonoBehaviour>();
            foreach (var m in l) {
                if (m.dead) continue;
                if (m.on && m.go.activeInHierarchy) { m.started = true; Send(m, Msgs.Of(m.GetType()).start); }
                else starts.Add(m);
            }
        }

        // ---- waking
        internal static void WakeOne(MonoBehaviour m) {
            if (m.dead) return;
            var t = Msgs.Of(m.GetType());
            if (!m.awoken) {
                m.awoken = true;
                Hook(fixedL, m, t.fixedUpdate); Hook(updateL, m, t.update); Hook(lateL, m, t.lateUpdate);
                starts.Add(m);
                Send(m, t.awake);
            }
            if (m.on && !m.isOn && m.go.activeInHierarchy) { m.isOn = true; Send(m, t.enable); }
        }
        static void Activate(GameObject g) {
            if (building || !g.activeInHierarchy) return;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour m) { WakeOne(m); if (!g.activeInHierarchy) return; }
            foreach (var k in g.transform.kids.ToArray()) Activate(k.go);
        }
        static void Deactivate(GameObject g) {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour m) { Off(m); StopCo(m); }
            foreach (var k in g.transform.kids.ToArray()) if (k.go.self) Deactivate(k.go);
        }
        static void Off(MonoBehaviour m) { if (m.isOn) { m.isOn = false; Send(m, Msgs.Of(m.GetType()).disable); } }
        internal static void Changed(GameObject g, bool was) {
            bool on = g.activeInHierarchy;
            if (!was && on) Activate(g); else if (was && !on) Deactivate(g);
        }
        internal static void EnableChanged(MonoBehaviour m) {
            if (!m.awoken || !m.go.activeInHierarchy) return;
            if (m.on) WakeOne(m); else Off(m);
        }

        // ---- coroutines
        internal static Coroutine StartCo(MonoBehaviour m, IEnumerator e) {
            var c = new Coroutine { e = e, m = m };
            if (!m.go.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                c.done = true;
                return c;
            }
            cos.Add(c); Advance(c);
            return c;
        }
        static void Advance(Coroutine c) {
            try { if (!c.e.MoveNext()) { c.done = true; return; } } catch (Exception x) { c.done = true; Report(x); return; }
            c.tick = tick; c.wait = null; c.due = 0;
            switch (c.e.Current) {
                case WaitForSeconds w: c.due = cur + w.t; break;
                case IEnumerator ie: c.wait = StartCo(c.m, ie); break;
                case Coroutine o: c.wait = o; break;
            }
        }
        static void Resume() {
            for (int i = 0; i < cos.Count; i++) {
                var c = cos[i];
                if (c.done) continue;
                if (c.m.dead || !c.m.go.activeInHierarchy) c.done = true;
                else if (c.tick < tick && (c.wait == null || c.wait.done) && cur >= c.due - 1e-6) Advance(c);
            }
            cos.RemoveAll(c => c.done);
        }
        internal static void StopCo(MonoBehaviour m) { foreach (var c in cos) if (c.m == m) c.done = true; }

        // ---- destruction
        internal static void Destroy(Object o, float t) {
            if (o is null) return;
            if (t > 0) later.Add((o, cur + t)); else doomed.Add(o);
        }
        internal static void Kill(Object o) {
            if (o is null || o.dead) return;
            purge = true;
            if (o is GameObject g) {
                if (g.activeInHierarchy) Deactivate(g);
                var all = new List<GameObject>();
                g.Collect(all, true);
                foreach (var x in all) foreach (var c in x.comps.ToArray())
                    if (c is MonoBehaviour m && m.awoken) Send(m, Msgs.Of(m.GetType()).destroy);
                var tr = g.transform;
                if (tr.p != null) tr.p.kids.Remove(tr); else roots.Remove(g);
                foreach (var x in all) { x.dead = true; foreach (var c in x.comps) c.dead = true; }
            } else if (o is Component c) {
                // Destroying a Transform is silently ignored here, while Unity reports an error.
                if (c is Transform) return;
                if (c is MonoBehaviour m) { Off(m); StopCo(m); if (m.awoken) Send(m, Msgs.Of(m.GetType()).destroy); }
                c.go.comps.Remove(c); c.dead = true;
            } else o.dead = true;
        }

        // ---- instantiation
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type t) {
            if (fieldCache.TryGetValue(t, out var r)) return r;
            bool user = t.Assembly != typeof(Object).Assembly;
            var l = new List<FieldInfo>();
            for (var x = t; x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!user || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        l.Add(f);
            return fieldCache[t] = l.ToArray();
        }
        static object Remap(object v, Dictionary<Object, Object> map) {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a) {
                a = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            // Values that are neither Objects nor arrays are shared, so a List or serializable
            // class field points to one instance in both clone and original, while Unity's
            // Instantiate gives the clone its own copy; arrays are copied one level deep.
            return v;
        }
        static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(Component a, Component b)> pairs) {
            var st = s.transform;
            var g = new GameObject((Transform)Activator.CreateInstance(st.GetType())) { name = s.name, tag = s.tag, layer = s.layer, self = s.self };
            var t = g.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (parent != null) { t.p = parent; parent.kids.Add(t); }
            map[s] = g; map[st] = t;
            foreach (var c in s.comps) {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
                Attach(n, g); map[c] = n; pairs.Add((c, n));
            }
            foreach (var k in st.kids) Copy(k.go, t, map, pairs);
            return g;
        }
        internal static Object Clone(Object original, Vector3? pos, Quaternion rot) {
            var src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component a, Component b)>();
            var g = Copy(src, null, map, pairs);
            g.name = src.name + "(Clone)";
            foreach (var (a, b) in pairs) {
                foreach (var f in Fields(a.GetType())) f.SetValue(b, Remap(f.GetValue(a), map));
                b.Copied();
            }
            g.transform.localPosition = pos ?? src.transform.position;
            g.transform.localRotation = pos.HasValue ? rot : src.transform.rotation;
            AddRoot(g);
            Activate(g);
            return map[original];
        }
    }

    public static class Time {
        public static float time => (float)Engine.cur;
        public static float deltaTime => Engine.dt;
        /// <summary>
        /// Neither time nor deltaTime is scaled by this field here, unlike Unity, where a timeScale
        /// of 0 stops both.
        /// </summary>
        public static float timeScale = 1;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Always LinuxPlayer here, whatever the host.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void LoadLevel(string name) {
            int i = Engine.SceneIndex(name);
            if (i < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            else Engine.pending = i;
        }
        public static void LoadLevel(int index) {
            if (index < 0 || index >= Engine.SceneCount) Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
            else Engine.pending = index;
        }
        /// <summary>
        /// Only prints the request here; nothing is opened or run.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void ExternalEval(string script) => Console.WriteLine("ExternalEval " + script);
    }

    public static class PlayerPrefs {
        static Dictionary<string, string> d;
        internal static void Forget() => d = null;
        static string FilePath {
            get {
                var p = Environment.GetEnvironmentVariable("PLAYERPREFS");
                return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs") : p;
            }
        }
        static Dictionary<string, string> D {
            get {
                if (d == null) {
                    var p = FilePath;
                    d = File.Exists(p) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(p)) : new Dictionary<string, string>();
                }
                return d;
            }
        }
        static string Get(string key, char type) => D.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;
        /// <summary>
        /// Every Set writes the whole file at once here, while Unity writes on Save or on quit;
        /// values live as JSON in the file named by PLAYERPREFS, or in .playerprefs in the user's
        /// home folder.
        /// </summary>
        static void Set(string key, char type, string v) { D[key] = type + ":" + v; Save(); }
        static CultureInfo Inv => CultureInfo.InvariantCulture;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(Inv));
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, Inv) : defaultValue;
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", Inv));
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string s ? float.Parse(s, Inv) : defaultValue;
        public static void DeleteAll() { D.Clear(); Save(); }
        public static void Save() {
            if (d == null) return;
            var p = Path.GetFullPath(FilePath);
            Directory.CreateDirectory(Path.GetDirectoryName(p));
            File.WriteAllText(p, JsonSerializer.Serialize(d));
        }
    }

    public static class Input {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// An axis never set reads 0 here, while Unity throws for an axis that is not set up;
        /// values change only through SetAxis.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static void SetAxis(string name, float value) => axes[name] = value;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }
}
