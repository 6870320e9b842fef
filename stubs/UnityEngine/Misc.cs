// Stand-in for the Unity engine's smaller services: PlayerPrefs, AudioSource, Debug, Resources,
// Application, GUI, Screen, Time, LayerMask, TextAsset and attributes. Plain behaviour for the
// game's scripts, not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace UnityEngine
{
    /// <summary>In memory; ints and floats are kept apart, as in Unity.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static void SetInt(string key, int value) { floats.Remove(key); ints[key] = value; }
        public static void SetFloat(string key, float value) { ints.Remove(key); floats[key] = value; }
        public static bool HasKey(string key) => ints.ContainsKey(key) || floats.ContainsKey(key);
        public static void DeleteAll() { ints.Clear(); floats.Clear(); }

        // Host side: what the player's `prefs` command lists.
        public static IEnumerable<string> Keys => ints.Keys.Concat(floats.Keys);
        public static bool HasFloat(string key) => floats.ContainsKey(key);
    }

    /// <summary>A clip of a plain length, with no samples.</summary>
    public sealed class AudioClip : Object
    {
        public AudioClip(float length) { this.length = length; }

        public float length { get; }
    }

    public sealed class AudioSource : Behaviour
    {
        bool played;
        int playedFrame;

        public AudioClip clip;
        public bool loop;

        /// <summary>Until Stop or Pause; a clip that does not loop also ends once its length has played, in
        /// unscaled time, as audio ignores Time.timeScale.</summary>
        public bool isPlaying => played && (loop || (Engine.frame - playedFrame) * Engine.FrameTime < clip.length - 1e-4f);

        /// <summary>Writes "sound &lt;object name&gt;" to the output.</summary>
        public void Play()
        {
            played = true;
            playedFrame = Engine.frame;
            Engine.Output("sound " + name);
        }

        public void Stop() => played = false;
        public void Pause() => played = false;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output(message == null ? "Null" : message.ToString());
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>Resources/&lt;name&gt;.xml beside the program, as a TextAsset; null if missing.</summary>
        public static Object Load(string name, Type type)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".xml");
            return File.Exists(path) ? new TextAsset(File.ReadAllText(path)) { name = name } : null;
        }
    }

    public static class Application
    {
        /// <summary>A folder of this process's own, named but not made.</summary>
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "player-data-" + Environment.ProcessId);

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static void Quit() => Engine.QuitRequested = true;
    }

    public sealed class GUIStyle { }

    public static class GUI
    {
        /// <summary>True in the frame the mouse button goes up inside the rect (y counted from the top).</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Vector3 m = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
        }
    }

    public static class Screen
    {
        public static int width => 1136;
        public static int height => 640;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)Engine.time;
        public static float timeScale { get; set; } = 1f;
    }

    public struct LayerMask
    {
        public static string LayerToName(int layer) =>
            layer == 0 ? "Default" : layer == 8 ? "BaseBall" : layer == 9 ? "IgnoreLayer" : "";

        public static int NameToLayer(string name) =>
            name == "Default" ? 0 : name == "BaseBall" ? 8 : name == "IgnoreLayer" ? 9 : -1;
    }

    /// <summary>No effect here.</summary>
    public sealed class ExecuteInEditMode : Attribute { }

    /// <summary>No effect here.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    /// <summary>No effect here.</summary>
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
