// Stand-in for the Unity player's frame loop: object registry, messages by reflection, coroutines,
// destruction and level loads. The Player and the tests drive it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Pending { public Object target; public float at; }

        static readonly List<GameObject> all = new List<GameObject>();
        static List<Coroutine> running = new List<Coroutine>();
        static List<Pending> toDestroy = new List<Pending>();
        static readonly Queue<Action> posted = new Queue<Action>();
        static readonly List<System.Threading.Thread> workers = new List<System.Threading.Thread>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingLevel;
        // A level's index for OnLevelWasLoaded: there are no build settings, so the order its name was first loaded in.
        static readonly List<string> levels = new List<string>();
        static AsyncOperation pendingOp;

        /// <summary>True while the end-of-frame coroutines run: the screen then holds this frame, drawn.</summary>
        internal static bool Drawn;

        /// <summary>Exceptions thrown by scripts, and errors the engine reports; Unity logs them and goes on, and so does this loop.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static event Action<string> LevelLoaded;

        internal static IEnumerable<GameObject> AllObjects() { return all.ToArray(); }

        internal static IEnumerable<GameObject> SceneObjects() { return all.Where(g => g.InScene).ToArray(); }

        internal static void Register(GameObject go)
        {
            if (!all.Contains(go)) all.Add(go);
            foreach (Transform c in go.transform.Children()) Register(c.gameObject);
        }

        internal static GameObject NewAsset(string name)
        {
            var go = new GameObject(name, true) { asset = true };
            all.Add(go);
            return go;
        }

        public static void Post(Action action) { lock (posted) posted.Enqueue(action); }

        /// <summary>Runs work (a download, an HTTP call) on its own thread. The frame waits for it at its end, so the network
        /// takes no game time however slow the machine, and so does Reset, so no reply reaches the next test.</summary>
        public static void Background(Action work)
        {
            var t = new System.Threading.Thread(() => work()) { IsBackground = true };
            lock (workers) { workers.Add(t); t.Start(); }
        }

        static void AwaitWorkers()
        {
            System.Threading.Thread[] ws;
            lock (workers) { ws = workers.ToArray(); workers.Clear(); }
            foreach (var w in ws) w.Join(10000);
        }

        public static void Frame(float deltaTime = 1f / 30f)
        {
            Action[] actions;
            lock (posted) { actions = posted.ToArray(); posted.Clear(); }
            foreach (var a in actions) Guard(a);
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            RunStarts();
            // FixedUpdate runs exactly once per frame with that frame's delta in this stub,
            // whereas Unity runs it zero or more times per frame at a fixed timestep.
            Send("FixedUpdate");
            Rigidbody2D.Step(deltaTime);
            Send("Update");
            foreach (var c in running.ToArray()) if (!c.done && Ready(c)) Step(c);
            Send("LateUpdate");
            // OnGUI is called once per frame here, whereas Unity calls it at least twice, for
            // layout and repaint, plus once for each input event.
            Send("OnGUI");
            Drawn = true;
            foreach (var c in running.ToArray()) if (!c.done && c.waitFor is WaitForEndOfFrame) Step(c);
            Drawn = false;
            // Delayed destruction happens here only after the end-of-frame coroutines, whereas
            // Unity completes it after the Update loop and before rendering.
            foreach (var p in toDestroy.ToArray())
                if (p.at <= Time.time) { toDestroy.Remove(p); DestroyNow(p.target); }
            if (pendingLevel != null) FinishLevelLoad();
            AwaitWorkers();
        }

        public static void Frames(int n, float deltaTime = 1f / 30f) { for (int i = 0; i < n; i++) Frame(deltaTime); }

        public static bool RunUntil(Func<bool> done, float seconds = 10f, float deltaTime = 1f / 30f)
        {
            for (float t = 0f; t < seconds; t += deltaTime)
            {
                if (done()) return true;
                Frame(deltaTime);
                System.Threading.Thread.Sleep(2);
            }
            return done();
        }

        public static void SetFocus(bool focus) { Send("OnApplicationFocus", focus); }

        public static void SetPause(bool pause) { Send("OnApplicationPause", pause); }

        public static void Reset(string persistentDataPath = null)
        {
            foreach (var go in all) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            AwaitWorkers();
            all.Clear();
            running.Clear();
            toDestroy.Clear();
            lock (posted) posted.Clear();
            Exceptions.Clear();
            Resources.assets.Clear();
            GUI.pressed.Clear();
            GUI.typed.Clear();
            AssetBundle.registered.Clear();
            pendingLevel = null;
            Time.time = 0f;
            Time.frameCount = 0;
            Application.loadedLevelName = "";
            Application.isQuitting = false;
            Screen.orientation = ScreenOrientation.Portrait;
            Input.ResetInputAxes();
            if (persistentDataPath != null) Application.persistentDataPath = persistentDataPath;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Exceptions.Add(e);
                Debug.LogException(e);
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.enabledField && !b.destroyed).ToArray();
        }

        internal static void Send(string message, object value = null)
        {
            foreach (var b in Live()) if (b.started && !b.destroyed && b.gameObject.activeInHierarchy && b.enabledField) Invoke(b, message, value);
        }

        static void RunStarts()
        {
            for (bool more = true; more;)
            {
                more = false;
                foreach (var b in Live())
                {
                    if (b.started || !b.awoken) continue;
                    b.started = more = true;
                    Invoke(b, "Start", null);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[key] = m;
        }

        /// <summary>Calls a message on one component, as Unity does; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Invoke(Component c, string name, object value)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            Guard(() =>
            {
                var ps = m.GetParameters();
                object arg = value;
                if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
                var result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
                var routine = result as IEnumerator;
                if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
            });
            return true;
        }

        static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour) Invoke(c, "Awake", null);
        }

        internal static void Added(Component c)
        {
            if (!c.gameObject.activeInHierarchy) return;
            Awake(c);
            var b = c as MonoBehaviour;
            if (b && b.enabledField && c.gameObject.activeInHierarchy) Invoke(b, "OnEnable", null);
        }

        internal static void Activate(GameObject root)
        {
            var tree = root.Tree(false).ToArray();
            foreach (var g in tree) foreach (var c in g.components.ToArray()) if (g.activeInHierarchy) Added(c);
        }

        internal static void HierarchyChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (before == after) return;
            if (after) { Activate(go); return; }
            foreach (var g in ActiveWith(go))
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) Disable(b);
        }

        /// <summary>go and the objects under it whose own flags keep them active along with it.</summary>
        static IEnumerable<GameObject> ActiveWith(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.Children())
                if (c.gameObject.activeSelf) foreach (var g in ActiveWith(c.gameObject)) yield return g;
        }

        static void Disable(MonoBehaviour b)
        {
            StopCoroutines(b);
            if (b.awoken && b.enabledField) Invoke(b, "OnDisable", null);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (!mb || !b.awoken || !b.gameObject.activeInHierarchy) return;
            Invoke(mb, b.enabledField ? "OnEnable" : "OnDisable", null);
        }

        internal static void ScheduleDestroy(Object obj, float t) { toDestroy.Add(new Pending { target = obj, at = Time.time + t }); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                var active = go.activeInHierarchy ? new HashSet<GameObject>(ActiveWith(go)) : new HashSet<GameObject>();
                var tree = go.Tree(true).ToArray();
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                    {
                        var b = c as MonoBehaviour;
                        if (b && active.Contains(g)) Disable(b);
                        if (b && b.awoken) Invoke(b, "OnDestroy", null);
                    }
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                    all.Remove(g);
                }
                go.transform.AttachTo(null);
                return;
            }
            var comp = obj as Component;
            if (comp != null && !(comp is Transform))
            {
                var b = comp as MonoBehaviour;
                if (b && comp.gameObject.activeInHierarchy) Disable(b);
                if (b && b.awoken) Invoke(b, "OnDestroy", null);
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c) { c.done = true; running.Remove(c); }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in running.Where(c => c.owner == owner).ToArray()) StopCoroutine(c);
        }

        static bool Ready(Coroutine c)
        {
            var w = c.waitFor;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt;
            if (w is WaitForEndOfFrame) return false;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return Time.frameCount >= c.resumeFrame;
        }

        static void Step(Coroutine c)
        {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; running.Remove(c); return; }
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more || c.done) { c.done = true; running.Remove(c); return; }
            var y = c.routine.Current;
            c.waitFor = y;
            if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is IEnumerator) c.waitFor = StartCoroutine(c.owner, (IEnumerator)y);
            else c.resumeFrame = Time.frameCount + 1;
            // A coroutine that has already finished lets this one go on at once, as in Unity.
            var inner = c.waitFor as Coroutine;
            if (inner != null && inner.done) Step(c);
        }

        internal static void LoadLevel(string name, AsyncOperation op)
        {
            pendingLevel = name;
            pendingOp = op;
        }

        static void FinishLevelLoad()
        {
            var name = pendingLevel;
            var op = pendingOp;
            pendingLevel = null;
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
            Application.loadedLevelName = name;
            Debug.Log("Level loaded: " + name);
            if (!levels.Contains(name)) levels.Add(name);
            Send("OnLevelWasLoaded", levels.IndexOf(name));
            if (op != null) op.isDone = true;
            if (LevelLoaded != null) LevelLoaded(name);
        }
    }
}
