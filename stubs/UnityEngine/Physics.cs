// Stand-in for the Unity engine's 2D and 3D physics: falling bodies, overlap contacts that report
// OnCollisionEnter2D / OnTriggerEnter2D once, point and circle queries, and a ray along +z against
// box colliders. No collision response. Plain behaviour for the game's scripts, not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public bool fixedAngle;
        public float mass = 1f;
        internal Vector2 pendingVelocity;

        /// <summary>force × 0.02 / mass joins the velocity at the next physics step.</summary>
        public void AddForce(Vector2 force) => pendingVelocity += force * Engine.FrameTime / mass;
    }

    /// <summary>Shapes are centred on transform.position, axis-aligned; scale and rotation leave them as they are.</summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>Distance from the point to the shape, 0 when inside or on it.</summary>
        internal abstract float Distance(Vector2 p);

        /// <summary>Distance from the shape to the half-line x = o.x, y ≥ o.y.</summary>
        internal abstract float DistanceUp(Vector2 o);

        /// <summary>The nearest Rigidbody2D on this object or up its parents.</summary>
        internal Rigidbody2D Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var body = t.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override float Distance(Vector2 p)
        {
            Vector2 c = transform.position;
            float dx = Math.Max(0, Math.Abs(p.x - c.x) - size.x / 2), dy = Math.Max(0, Math.Abs(p.y - c.y) - size.y / 2);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        internal override float DistanceUp(Vector2 o)
        {
            Vector2 c = transform.position;
            float dx = Math.Max(0, Math.Abs(c.x - o.x) - size.x / 2), dy = Math.Max(0, o.y - (c.y + size.y / 2));
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Distance(Vector2 p) => Math.Max(0, (p - (Vector2)transform.position).magnitude - radius);

        internal override float DistanceUp(Vector2 o)
        {
            Vector2 c = transform.position;
            return Math.Max(0, (c - new Vector2(o.x, Math.Max(o.y, c.y))).magnitude - radius);
        }
    }

    public sealed class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }

        /// <summary>The other collider, and its object.</summary>
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Transform transform;
        public Collider2D collider;
        public Vector2 point;

        internal RaycastHit2D(Collider2D c, Vector2 p) { collider = c; transform = c.transform; point = p; }

        /// <summary>True when it hit something.</summary>
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(long, long)> ignored = new HashSet<(long, long)>();
        static HashSet<(long, long)> touching = new HashSet<(long, long)>();

        static (long, long) Key(Collider2D a, Collider2D b) =>
            a.serial < b.serial ? (a.serial, b.serial) : (b.serial, a.serial);

        internal static void Reset()
        {
            gravity = new Vector2(0, -9.81f);
            ignored.Clear();
            touching.Clear();
        }

        /// <summary>The pair never reports a contact again.</summary>
        public static void IgnoreCollision(Collider2D a, Collider2D b) => ignored.Add(Key(a, b));

        static List<Collider2D> Colliders() => Engine.Live<Collider2D>().FindAll(c => c.enabledField);

        /// <summary>The first collider (creation order) that holds the origin; the scripts pass a zero direction.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (Collider2D c in Colliders())
                if (c.Distance(origin) <= 0) return new RaycastHit2D(c, origin);
            return default;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().FindAll(c => c.Distance(point) <= radius).ToArray();

        /// <summary>Colliders within radius of the endless ray from origin. The scripts only cast
        /// upwards, so the ray is taken to go up whatever the direction.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction) =>
            Colliders().FindAll(c => c.DistanceUp(origin) <= radius).ConvertAll(c => new RaycastHit2D(c, c.transform.position)).ToArray();

        /// <summary>One step: move the non-kinematic bodies, then report the contacts that began.</summary>
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                Vector2 pending = body.pendingVelocity;
                body.pendingVelocity = Vector2.zero;
                if (body.isKinematic) continue;
                body.velocity += pending + gravity * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }

            List<Collider2D> cols = Colliders();
            var bodies = cols.ConvertAll(c => c.Body());
            var now = new HashSet<(long, long)>();
            var begun = new List<(Collider2D, Collider2D, bool)>();   // with the trigger state the step saw
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody2D bi = bodies[i], bj = bodies[j];
                    if (bi != null && ReferenceEquals(bi, bj)) continue;
                    bool moves = (bi != null && !bi.isKinematic) || (bj != null && !bj.isKinematic);
                    var key = Key(cols[i], cols[j]);
                    if (!moves || ignored.Contains(key) || !Overlap(cols[i], cols[j])) continue;
                    now.Add(key);
                    if (!touching.Contains(key)) begun.Add((cols[i], cols[j], cols[i].isTrigger || cols[j].isTrigger));
                }
            touching = now;

            foreach (var (a, b, trigger) in begun)
            {
                if (trigger)
                {
                    Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                    Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }

        /// <summary>Touching counts.</summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca) return b.Distance(ca.transform.position) <= ca.radius;
            if (b is CircleCollider2D cb) return a.Distance(cb.transform.position) <= cb.radius;
            var ba = (BoxCollider2D)a;
            var bb = (BoxCollider2D)b;
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return Math.Abs(pa.x - pb.x) <= (ba.size.x + bb.size.x) / 2 && Math.Abs(pa.y - pb.y) <= (ba.size.y + bb.size.y) / 2;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>The ray runs along +z: it hits a box when its x,y is inside the box's x,y
        /// extent; the nearest box wins.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.PositiveInfinity;
            Vector3 o = ray.origin;
            foreach (BoxCollider box in Engine.Live<BoxCollider>())
            {
                Vector3 c = box.transform.position, h = box.size / 2;
                if (!box.enabled || Math.Abs(o.x - c.x) > h.x || Math.Abs(o.y - c.y) > h.y) continue;
                float z = c.z - h.z;   // its front face
                if (z >= best) continue;
                best = z;
                hit = new RaycastHit { transform = box.transform, collider = box, point = new Vector3(o.x, o.y, z) };
            }
            return hit.collider != null;
        }
    }
}
