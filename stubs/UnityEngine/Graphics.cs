// Stand-in for the Unity engine's camera, renderers, sprites and animator: state only, nothing is
// drawn. Plain behaviour for the game's scripts, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera; its rotation is ignored.</summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        /// <summary>Viewport rect, 0..1 of the screen.</summary>
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>Pixel width / height of its rect.</summary>
        public float aspect => rect.width * Screen.width / (rect.height * Screen.height);

        /// <summary>The first enabled camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera cam in Engine.Live<Camera>())
                    if (cam.enabledField && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        /// <summary>Screen pixels (origin bottom left) to world; world z = camera z + screen z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            float w = rect.width * Screen.width, h = rect.height * Screen.height;
            return new Vector3(
                c.x + ((s.x - rect.x * Screen.width) / w * 2 - 1) * orthographicSize * aspect,
                c.y + ((s.y - rect.y * Screen.height) / h * 2 - 1) * orthographicSize,
                c.z + s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float w = rect.width * Screen.width, h = rect.height * Screen.height;
            return new Vector3(
                rect.x * Screen.width + ((p.x - c.x) / (orthographicSize * aspect) + 1) / 2 * w,
                rect.y * Screen.height + ((p.y - c.y) / orthographicSize + 1) / 2 * h,
                p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(s), Vector3.forward);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public sealed class LineRenderer : Renderer
    {
        /// <summary>The points set so far, for the host to read.</summary>
        public List<Vector3> positions = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public sealed class Sprite : Object
    {
        /// <summary>Host constructor: bounds.size = (width, height, 0).</summary>
        public Sprite(string name, float width = 1, float height = 1)
        {
            this.name = name;
            bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
        }

        public Bounds bounds { get; }
    }

    /// <summary>Keeps bool parameters only, until disabled; there are no clips.</summary>
    public sealed class Animator : Behaviour
    {
        internal readonly List<string> trueBools = new List<string>();

        public void SetBool(string name, bool value)
        {
            trueBools.Remove(name);
            if (value) trueBools.Add(name);
        }

        public bool GetBool(string name) => trueBools.Contains(name);
    }
}
