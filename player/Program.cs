/*
 * Drives the game without a window from typed commands. Main builds a Session, prints the active
 * screens, then hands each console line to Run until a quit command, the end of input or a quit
 * requested by the game. The Session constructor resets the engine and the game's static fields,
 * builds the game or the tools scene through Scene, and loads it. Each command sets the mouse, the
 * fingers or a posted action, then advances one or more frames through Frame, which gives the held
 * input to Input before the engine steps. Every line written lands in Output and, when an echo is
 * given, is passed on as well.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The host's part: a fresh scene, frames of 0.02 s, and the typed commands turned into input.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Every line written, in order; the echo callback, when set, receives the same lines as
        /// they are added.
        /// </summary>
        public readonly List<string> Output = new List<string>();
        readonly Action<string> echo;
        /// <summary>
        /// Screen position of the mouse and whether its button is down. Frame passes both to Input
        /// on every frame, so they carry over between commands until a command changes them.
        /// </summary>
        Vector3 mouse;
        bool held;
        /// <summary>
        /// The fingers currently down. After each step Frame turns them Stationary and drops those
        /// that ended, so Began, Moved and Ended each last one frame.
        /// </summary>
        readonly List<Touch> touches = new List<Touch>();
        /// <summary>
        /// frame counts the steps taken. lastTapEnd starts at -100 so a first touch can never count
        /// as a quick repeat: 0 - (-100) = 100, which is more than 15.
        /// </summary>
        int frame, lastTapEnd = -100, tapCount;
        /// <summary>
        /// Taken from Game/Canon. The tools scene builds no such object, so both fields stay null
        /// there and Frame skips the fire check.
        /// </summary>
        Canon canon;
        Animator canonAnimator;

        public Session(bool tools = false, Action<string> echo = null)
        {
            this.echo = echo;
            // Num parses and Show prints floats in the invariant culture, with a dot as the
            // separator, whatever the machine's locale is.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // The engine and the game's statics are reset before anything is built, so a second
            // Session in the same process starts like a new launch.
            Engine.Reset();
            ResetStatics();
            Engine.Output = Write;
            if (tools) Scene.BuildTools();
            else Scene.BuildGame();
            Engine.LoadScene();
            // The same path Scene.BuildGameScreen gives the cannon: the Canon child of the Game
            // screen.
            var canonObject = Find("Game/Canon");
            if (canonObject != null)
            {
                canon = canonObject.GetComponent<Canon>();
                canonAnimator = canonObject.GetComponent<Animator>();
            }
        }

        public bool Ended { get; private set; }

        void Write(string line)
        {
            Output.Add(line);
            echo?.Invoke(line);
        }

        // The game's static fields as the launch left them, taken before any script ran.
        static List<(FieldInfo field, object value)> launchStatics;

        /// <summary>Static fields of the game's classes as a new launch has them.</summary>
        static void ResetStatics()
        {
            // The snapshot is taken once, on the first Session in the process. Every later Session
            // only restores it.
            if (launchStatics == null)
            {
                // The game's classes are the top-level types of this assembly that have no
                // namespace. The player's own types sit in Player and are skipped.
                var types = typeof(Session).Assembly.GetTypes().Where(t => t.Namespace == null && !t.IsNested).ToList();
                // One more type is included by name alongside them.
                types.Add(typeof(GoogleIABManager));
                launchStatics = new List<(FieldInfo, object)>();
                foreach (var type in types)
                {
                    // The static constructor runs before the values are read, so the snapshot
                    // holds the initialised values rather than defaults.
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    // Only assignable static fields are captured. Constants and readonly statics
                    // are left out.
                    foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!field.IsLiteral && !field.IsInitOnly) launchStatics.Add((field, field.GetValue(null)));
                }
            }
            // Assigns each captured value back to its field.
            foreach (var (field, value) in launchStatics) field.SetValue(null, value);
        }

        /// <summary>One frame: the held mouse and fingers, the cannon's fire event, the engine's step.</summary>
        public void Frame()
        {
            // Input receives the current mouse and a copy of the finger list for this step.
            Input.SetMouse(mouse, held);
            Input.SetTouches(touches.ToArray());
            // The cannon's running fire animation ends in an event that calls GenerateBall.
            if (Time.timeScale > 0 && canonAnimator && canonAnimator.enabled && canonAnimator.gameObject.activeInHierarchy
                && canonAnimator.GetBool("isFire"))
                Engine.Post(canon.GenerateBall);
            Engine.Step();
            // The count is taken after the step. Touches reads it to time quick taps.
            frame++;
            // Walks backwards so that RemoveAt does not skip the next finger.
            for (int i = touches.Count - 1; i >= 0; i--)
            {
                var t = touches[i];
                // A finger reported as Ended for one step is dropped now.
                if (t.phase == TouchPhase.Ended) { touches.RemoveAt(i); continue; }
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                // Touch is a struct, so the changed copy has to be stored back into the list.
                touches[i] = t;
            }
        }

        /// <summary>
        /// Resolves a slash path by names, from a root object downwards. Where several objects
        /// share a name, the active ones are tried first, and the first branch that matches the
        /// whole path wins. Returns null when none does. A single name returns a root.
        /// </summary>
        public GameObject Find(string path)
        {
            var names = path.Split('/');
            var roots = Engine.SceneObjects.Where(o => o.transform.parent == null && o.name == names[0]);
            return roots.OrderBy(o => o.activeInHierarchy ? 0 : 1).Select(o => Walk(o.transform, names, 1)).FirstOrDefault(o => o != null);
        }

        /// <summary>
        /// Depth-first. Returns this object once every name is matched. Otherwise it recurses into
        /// the children named names[index], active ones first, and returns null when no child leads
        /// to a match.
        /// </summary>
        static GameObject Walk(Transform t, string[] names, int index)
        {
            if (index == names.Length) return t.gameObject;
            var children = Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.name == names[index]);
            return children.OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).Select(c => Walk(c, names, index + 1)).FirstOrDefault(o => o != null);
        }

        /// <summary>
        /// Projects a world point through Camera.main to screen pixels and zeroes the depth, so
        /// only the screen x and y remain.
        /// </summary>
        static Vector3 ToScreen(float x, float y)
        {
            Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
            s.z = 0;
            return s;
        }

        /// <summary>
        /// Throws FormatException on text that is not a number; Run reports that as a bad command.
        /// </summary>
        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>
        /// Lists, in Scene.Screens order, each screen whose own active flag is set. Because
        /// activeSelf is used, a screen under an inactive parent still counts.
        /// </summary>
        public string ActiveScreens()
        {
            var active = Scene.Screens.Where(s => { var go = Find(s); return go != null && go.activeSelf; }).ToList();
            return "screens: " + (active.Count == 0 ? "(none)" : string.Join(" ", active));
        }

        /// <summary>Runs one command and prints the active screens after it.</summary>
        public void Run(string line)
        {
            // Splits on spaces and drops empty words. rest keeps the original spacing after the
            // command word: "drag  Board 3" gives rest "Board 3".
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
            try
            {
                switch (words[0])
                {
                    // A tap is a drag of zero distance over zero frames: a press frame and a
                    // release frame on the object.
                    case "tap": Drag(rest, 0, 0); break;
                    case "click": Click(rest); break;
                    case "drag":
                        // The distance is the last word, so the path before it may contain spaces.
                        // "drag Board 3" moves Board's point 3 units right over 5 frames. With no
                        // space in rest, cut is -1 and Substring throws an ArgumentException,
                        // which is reported as a bad command.
                        int cut = rest.LastIndexOf(' ');
                        Drag(rest.Substring(0, cut), Num(rest.Substring(cut + 1)), 5);
                        break;
                    // press, move and release drive the mouse by hand, one frame each, in world
                    // coordinates. Unlike Drag, they leave Engine.MouseTarget unset. A missing
                    // coordinate raises IndexOutOfRangeException.
                    case "press": mouse = ToScreen(Num(words[1]), Num(words[2])); held = true; Frame(); break;
                    case "move": mouse = ToScreen(Num(words[1]), Num(words[2])); Frame(); break;
                    case "release": held = false; Frame(); break;
                    case "touch": Touches(words); break;
                    case "key":
                        // Any key name other than escape is reported as a bad command.
                        if (words[1] != "escape") throw new ArgumentException("only escape");
                        Input.PressKey(KeyCode.Escape);
                        Frame();
                        break;
                    case "wait":
                        // Seconds become 0.02 s frames, rounded, so "wait 1" runs 50 frames. The
                        // loop stops early once the engine requests quit. A time of zero or less
                        // runs no frame.
                        for (int n = (int)Math.Round(Num(words[1]) / 0.02f); n > 0 && !Engine.QuitRequested; n--) Frame();
                        break;
                    case "show": Show(rest); break;
                    case "prefs":
                        // Keys are sorted ordinally so the listing order does not depend on
                        // culture. A key stored as a float prints as a float, and any other key
                        // prints as an int.
                        foreach (var key in PlayerPrefs.Keys.OrderBy(k => k, StringComparer.Ordinal))
                            Write(key + " = " + (PlayerPrefs.HasFloat(key) ? PlayerPrefs.GetFloat(key).ToString() : PlayerPrefs.GetInt(key).ToString()));
                        break;
                    // Ends the session without printing the screens.
                    case "quit": Ended = true; return;
                    default: Write("unknown command: " + words[0]); return;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Write("bad command: " + line.Trim());
                return;
            }
            // A quit requested by the game during the command also ends the session, and "quit" is
            // printed instead of the screens.
            if (Engine.QuitRequested)
            {
                Write("quit");
                Ended = true;
                return;
            }
            Write(ActiveScreens());
        }

        /// <summary>
        /// A Find that also reports a missing path. Callers return early on null.
        /// </summary>
        GameObject Target(string path)
        {
            var go = Find(path);
            if (go == null) Write("no such object: " + path);
            return go;
        }

        /// <summary>Mouse down on the object, moved dx over the given frames, up: a tap when none.</summary>
        void Drag(string path, float dx, int frames)
        {
            var go = Target(path);
            if (go == null) return;
            Vector3 from = go.transform.position;
            mouse = ToScreen(from.x, from.y);
            held = true;
            Engine.MouseTarget = go;
            Frame();
            // Step i moves the pointer dx·i/frames to the right: dx 3 over 5 frames gives 0.6,
            // 1.2, 1.8, 2.4 and 3. Only x changes.
            for (int i = 1; i <= frames; i++)
            {
                mouse = ToScreen(from.x + dx * i / frames, from.y);
                Frame();
            }
            held = false;
            Frame();
            Engine.MouseTarget = null;
        }

        /// <summary>An NGUI click: the method the scene binds to the widget, else OnClick.</summary>
        void Click(string path)
        {
            var go = Target(path);
            if (go == null) return;
            Engine.Post(() =>
            {
                if (!go || !go.activeInHierarchy) return;
                if (go.GetComponent<LevelBall>()) go.GetComponent<LevelBall>().OnClick11();
                else if (go.GetComponent<LevelSelectBackButton>()) go.GetComponent<LevelSelectBackButton>().SetBackButton();
                else Engine.SendMessage(go, "OnClick");
            });
            Frame();
        }

        /// <summary>
        /// Handles "touch ended", or "touch began|moved x y [x y ...]": it sets the fingers'
        /// phases, then steps one frame.
        /// </summary>
        void Touches(string[] words)
        {
            if (words[1] == "ended")
            {
                // Marks every finger Ended for the coming step and records this frame for tap
                // counting. Frame then removes them.
                for (int i = 0; i < touches.Count; i++) { var t = touches[i]; t.phase = TouchPhase.Ended; touches[i] = t; }
                lastTapEnd = frame;
                Frame();
                return;
            }
            var points = new List<Vector2>();
            // World coordinates in pairs after the phase word; an odd trailing number is ignored.
            for (int i = 2; i + 1 < words.Length; i += 2) points.Add(ToScreen(Num(words[i]), Num(words[i + 1])));
            if (points.Count == 0) throw new ArgumentException("no point");
            if (words[1] == "began")
            {
                // Quick taps, a finger down again within 0.3 s, count up.
                tapCount = frame - lastTapEnd <= 15 ? tapCount + 1 : 1;
                // began replaces all fingers. Finger ids follow the order of the points.
                touches.Clear();
                for (int i = 0; i < points.Count; i++)
                    touches.Add(new Touch { fingerId = i, position = points[i], phase = TouchPhase.Began, tapCount = tapCount });
            }
            else if (words[1] == "moved")
            {
                // Fingers are matched to points by their place in the list, up to the shorter
                // count. Extra points or extra fingers are left unchanged.
                for (int i = 0; i < touches.Count && i < points.Count; i++)
                {
                    var t = touches[i];
                    t.deltaPosition = points[i] - t.position;
                    t.position = points[i];
                    t.phase = TouchPhase.Moved;
                    touches[i] = t;
                }
            }
            else throw new ArgumentException("touch phase");
            Frame();
        }

        void Show(string path)
        {
            // An empty path prints a summary read from GameManager.instance.
            if (path.Length == 0)
            {
                var gm = GameManager.instance;
                Write(ActiveScreens() + "; score " + gm.chapterScoreAmount + "; balls left " + gm.totalBalls + "; pins " + gm.totalPins);
                return;
            }
            var go = Target(path);
            if (go == null) return;
            var p = go.transform.position;
            // Rotation is the z angle only, with at most one decimal.
            Write(path + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + p + ", rotation " + go.transform.eulerAngles.z.ToString("0.#") + ", scale " + go.transform.localScale
                + (go.tag != "Untagged" ? ", tag " + go.tag : ""));
            foreach (var c in go.GetComponents<Component>())
            {
                string what = Describe(c);
                if (what != null) Write("  " + c.GetType().Name + what);
            }
        }

        /// <summary>
        /// Returns the text that follows the component's type name, or null to skip the Transform,
        /// which the line above already shows. The first matching case wins, so Behaviours listed
        /// here, such as Camera, still get their enabled flag through on. SpriteRenderer reports
        /// its own enabled flag directly.
        /// </summary>
        static string Describe(Component c)
        {
            string on = c is Behaviour b ? (b.enabled ? " enabled" : " disabled") : "";
            switch (c)
            {
                case Transform _: return null;
                case tk2dTextMesh t: return on + ", text \"" + t.text + "\"";
                case SpriteRenderer s: return (s.enabled ? " enabled" : " disabled") + ", sprite " + (s.sprite ? s.sprite.name : "none") + ", order " + s.sortingOrder;
                case UI2DSprite u: return on + ", sprite " + (u.sprite2D ? u.sprite2D.name : "none");
                case Rigidbody2D r: return ", velocity " + (Vector3)r.velocity + (r.isKinematic ? ", kinematic" : "");
                case LineRenderer l: return ", points " + string.Join(" ", l.positions);
                case Camera cam: return on + ", size " + cam.orthographicSize + ", rect " + cam.rect;
                case Collider2D col: return on + (col.isTrigger ? ", trigger" : "");
                case AudioSource a: return a.isPlaying ? ", playing" : ", stopped";
                case UIStretch st: return on + ", relative size " + st.relativeSize;
                default: return on;
            }
        }
    }

    public static class Program
    {
        /// <summary>
        /// "tools" anywhere in the arguments builds the tools scene. The result is 0 however the
        /// loop ends.
        /// </summary>
        public static int Main(string[] args)
        {
            var session = new Session(args.Contains("tools"), Console.WriteLine);
            Console.WriteLine(session.ActiveScreens());
            string line;
            while (!session.Ended && (line = Console.ReadLine()) != null)
                session.Run(line);
            return 0;
        }
    }
}
