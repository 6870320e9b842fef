// Stand-in for the Unity engine's player loop: the host's entry points (reset, scene load, one frame),
// messages by name, coroutines, invokes and destroys. Plain behaviour for the game's scripts, not
// Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        /// <summary>Gets OnMouseDown on the frame the button goes down and OnMouseDrag on each frame it is held.</summary>
        public static GameObject MouseTarget;
        /// <summary>Sounds, logs and exceptions, one line each.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();   // creation order
        internal static bool loaded;
        internal static double time;      // scaled seconds, kept as double so long runs stay exact
        internal static int frame;
        static List<Action> posted = new List<Action>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> timedDestroys = new List<(Object, double)>();
        static List<Object> frameDestroys = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public bool done;
        }

        // ---------------------------------------------------------------- host API

        /// <summary>A clean world: objects dropped without messages, prefs, time, input and queues cleared.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            loaded = false;
            time = 0;
            frame = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Random.Reseed();
            Physics2D.Reset();
            posted = new List<Action>();
            routines.Clear();
            invokes.Clear();
            timedDestroys.Clear();
            frameDestroys = new List<Object>();
            MouseTarget = null;
            QuitRequested = false;
        }

        /// <summary>Awake then OnEnable for the objects made so far, object by object; from now on the scene is live.</summary>
        public static void LoadScene()
        {
            loaded = true;
            foreach (GameObject go in objects.ToArray())
                if (Active(go)) Wake(go);
        }

        /// <summary>Keeps root and all its descendants out of the scene.</summary>
        public static void MakePrefab(GameObject root)
        {
            root.prefab = true;
            foreach (Transform child in root.transform.children) MakePrefab(child.gameObject);
        }

        /// <summary>Runs in the next Step, after input and mouse messages, before Start.</summary>
        public static void Post(Action action) => posted.Add(action);

        public static IEnumerable<GameObject> SceneObjects => objects.FindAll(InScene);

        /// <summary>The named message to every behaviour on the object (the player's NGUI click).</summary>
        public static void SendMessage(GameObject go, string message) => SendAll(go, message);

        /// <summary>One frame of 0.02 s × Time.timeScale.</summary>
        public static void Step()
        {
            frame++;                                        // (1) time and input edges
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;
            time += (double)FrameTime * Time.timeScale;
            Input.NextFrame();

            GameObject target = MouseTarget;                // (2) mouse messages
            if (Active(target))
            {
                if (Input.GetMouseButtonDown(0)) SendAll(target, "OnMouseDown");
                if (Input.GetMouseButton(0) && Active(target)) SendAll(target, "OnMouseDrag");
            }

            List<Action> actions = posted;                  // (3) the host's posted actions
            posted = new List<Action>();
            foreach (Action action in actions)
            {
                try { action(); }
                catch (Exception e) { Report("Engine.Post", e); }
            }

            foreach (MonoBehaviour b in Behaviours())       // (4) Start, once each
                if (!b.started && b.awoken && Running(b))
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }

            if (Time.timeScale > 0) Physics2D.Simulate();   // (5)
            Pass("Update");                                 // (6)
            RunDue();                                       // (7) coroutines, invokes, timed destroys
            Pass("LateUpdate");                             // (8)
            Pass("OnGUI");                                  // (9)

            while (frameDestroys.Count > 0)                 // (10) the frame's destroys
            {
                List<Object> list = frameDestroys;
                frameDestroys = new List<Object>();
                foreach (Object obj in list) DestroyNow(obj);
            }
        }

        // ---------------------------------------------------------------- scene state

        internal static bool InScene(GameObject go) => loaded && (object)go != null && !go.destroyed && !go.prefab;

        /// <summary>In the live scene and active in hierarchy: such objects get messages.</summary>
        internal static bool Active(GameObject go) => InScene(go) && go.activeInHierarchy;

        static bool Running(MonoBehaviour b) => !b.destroyed && b.enabledField && Active(b.owner);

        /// <summary>Enabled behaviours on active scene objects, object by object in creation order.</summary>
        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (Active(go))
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour b && b.enabledField) list.Add(b);
            return list;
        }

        /// <summary>Components of type T on active scene objects, in creation order.</summary>
        internal static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in objects)
                if (Active(go))
                    foreach (Component c in go.components)
                        if (c is T t) list.Add(t);
            list.Sort((a, b) => a.serial.CompareTo(b.serial));
            return list;
        }

        /// <summary>To started behaviours only: Start always comes first, as in Unity.</summary>
        static void Pass(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Running(b)) Send(b, message);
        }

        internal static void WakeComponent(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabledField && !b.enableSent && !b.destroyed && Active(b.owner))
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        /// <summary>Awake-if-not-yet then OnEnable, component by component.</summary>
        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (Active(go)) WakeComponent(c);
        }

        internal static void WakeTree(GameObject root)
        {
            foreach (GameObject go in root.ActiveTree())
                if (Active(go)) Wake(go);
        }

        /// <summary>For objects that just left the active hierarchy: stop their coroutines, send OnDisable.</summary>
        internal static void Sleep(List<GameObject> leaving)
        {
            var set = new HashSet<GameObject>(leaving, ReferenceEqualityComparer.Instance);
            foreach (Coroutine r in routines)
                if (set.Contains(r.owner.owner)) r.done = true;
            foreach (GameObject go in leaving)
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.enableSent && !b.destroyed)
                    {
                        b.enableSent = false;
                        Send(b, "OnDisable");
                    }
        }

        // ---------------------------------------------------------------- messages

        /// <summary>The named method, private or inherited from a script base class; cached.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) { found = m; break; }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a script method; an exception is written as one line and the frame goes on.</summary>
        internal static object Call(MonoBehaviour b, MethodInfo m, object arg)
        {
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(m.DeclaringType.Name + "." + m.Name, e);
                return null;
            }
        }

        internal static object Send(Component c, string message, object arg = null)
        {
            if (c is Animator a && message == "OnDisable") a.trueBools.Clear();   // back to its defaults
            if (!(c is MonoBehaviour b)) return null;
            MethodInfo m = FindMethod(b.GetType(), message);
            return m == null ? null : Call(b, m, arg);
        }

        /// <summary>To every behaviour on the object, enabled or not.</summary>
        internal static void SendAll(GameObject go, string message, object arg = null)
        {
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && !go.destroyed) Send(c, message, arg);
        }

        internal static void Report(string where, Exception e) =>
            Output("Exception: " + where + ": " + e.GetType().Name + ": " + e.Message);

        // ---------------------------------------------------------------- coroutines and invokes

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null || owner.destroyed || !Active(owner.owner)) return null;
            var r = new Coroutine { owner = owner, routine = routine, where = RoutineName(routine) };
            routines.Add(r);
            Advance(r);
            return r;
        }

        /// <summary>"Glass.DestroyOther" for the compiler's iterator class Glass+&lt;DestroyOther&gt;d__5.</summary>
        static string RoutineName(IEnumerator routine)
        {
            Type t = routine.GetType();
            string n = t.Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return (t.DeclaringType ?? t).Name + "." + (a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n);
        }

        static void Advance(Coroutine r)
        {
            bool more;
            try { more = r.routine.MoveNext(); }
            catch (Exception e) { Report(r.where, e); more = false; }
            if (!more) { r.done = true; return; }
            object y = r.routine.Current;
            r.frame = frame;
            r.resumeAt = y is WaitForSeconds w ? time + w.seconds : 0;
            r.waitFor = y as Coroutine;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay) =>
            invokes.Add(new Invocation { owner = owner, name = name, due = time + delay });

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (Invocation i in invokes)
                if (ReferenceEquals(i.owner, owner) && (name == null || i.name == name)) i.done = true;
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (delay > 0) timedDestroys.Add((obj, time + delay));
            else frameDestroys.Add(obj);
        }

        static bool Due(double at) => time >= at - 1e-6;

        /// <summary>Coroutines, invokes and timed destroys that are due; those added meanwhile wait.</summary>
        static void RunDue()
        {
            foreach (Coroutine r in routines.ToArray())
            {
                if (r.done) continue;
                if (r.owner.destroyed || !Active(r.owner.owner)) { r.done = true; continue; }
                if (r.frame >= frame || !Due(r.resumeAt) || (r.waitFor != null && !r.waitFor.done)) continue;
                Advance(r);
            }
            routines.RemoveAll(r => r.done);

            foreach (Invocation i in invokes.ToArray())
            {
                if (i.done || !Due(i.due)) continue;
                i.done = true;
                if (i.owner.destroyed) continue;
                MethodInfo m = FindMethod(i.owner.GetType(), i.name);
                if (m != null) Call(i.owner, m, null);
            }
            invokes.RemoveAll(i => i.done || i.owner.destroyed);

            for (int k = 0; k < timedDestroys.Count; k++)
                if (Due(timedDestroys[k].due))
                {
                    frameDestroys.Add(timedDestroys[k].obj);
                    timedDestroys.RemoveAt(k--);
                }
        }

        // ---------------------------------------------------------------- destroy

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (Active(go)) Sleep(go.ActiveTree());
                go.transform.parentField?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;   // Unity refuses this too
                if (c is Behaviour b && b.enableSent && Active(c.owner))
                {
                    b.enableSent = false;
                    Send(b, "OnDisable");
                }
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }
    }

    /// <summary>A running coroutine (StartCoroutine's answer).</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string where;
        internal int frame;            // the frame of its last yield: it resumes in a later one
        internal double resumeAt;
        internal Coroutine waitFor;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
