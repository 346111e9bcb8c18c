// Stand-in for Unity's 2D and 3D physics (not Unity itself, no collision response): bodies move by
// their velocity each fixed step, overlapping colliders (at least one side with a body) send
// OnTriggerEnter2D / OnCollisionEnter2D once per new contact, and Linecast, Raycast and OverlapSphere
// test the colliders' bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        [SerializeField] Vector2 _velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;

        public Vector2 velocity { get { return _velocity; } set { _velocity = value; } }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Force changes velocity here even on a kinematic body, and Step then moves that body
            // by it, while in Unity forces have no effect on a kinematic Rigidbody2D.
            _velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }
        /// <summary>
        /// Torque is divided by mass in this stub, while Unity divides it by the body's rotational
        /// inertia, so the resulting spin differs.
        /// </summary>
        public void AddTorque(float torque) { angularVelocity += torque / mass * Time.fixedDeltaTime * Mathf.Rad2Deg; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal abstract Bounds Box();
        internal virtual bool Overlaps(Collider2D other) { return Box().Intersects(other.Box()); }
        public Bounds bounds { get { return Box(); } }

        protected Vector3 Centre { get { return transform.TransformPoint(offset); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        // The box turns with the transform: half sizes along its own right and up.
        Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f); } }
        Vector2[] Corners()
        {
            Vector2 c = Centre, r = transform.right * Half.x, u = transform.up * Half.y;
            return new[] { c + r + u, c - r + u, c - r - u, c + r - u };
        }
        internal override Bounds Box()
        {
            var k = Corners();
            return new Bounds(Centre, new Vector3(k.Max(p => p.x) - k.Min(p => p.x), k.Max(p => p.y) - k.Min(p => p.y), 0f));
        }
        /// <summary>The point of the box nearest to p.</summary>
        internal Vector2 Closest(Vector2 p)
        {
            Vector3 d = p - (Vector2)Centre, r = transform.right, u = transform.up;
            return (Vector2)Centre + (Vector2)(r * Mathf.Clamp(Vector3.Dot(d, r), -Half.x, Half.x) + u * Mathf.Clamp(Vector3.Dot(d, u), -Half.y, Half.y));
        }
        // Turned boxes meet unless one of their four edge directions separates them.
        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D box)) return other.Overlaps(this);
            Vector2[] a = Corners(), b = box.Corners();
            foreach (Vector3 axis in new[] { transform.right, transform.up, box.transform.right, box.transform.up })
                if (a.Max(p => Vector3.Dot(p, axis)) < b.Min(p => Vector3.Dot(p, axis)) || b.Max(p => Vector3.Dot(p, axis)) < a.Min(p => Vector3.Dot(p, axis))) return false;
            return true;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        float Radius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        internal override Bounds Box() { return new Bounds(Centre, new Vector3(2 * Radius, 2 * Radius, 0f)); }
        internal override bool Overlaps(Collider2D other)
        {
            Vector2 c = Centre;
            if (other is CircleCollider2D circle) return Vector2.Distance(c, circle.Centre) <= Radius + circle.Radius;
            if (other is BoxCollider2D box) return Vector2.Distance(c, box.Closest(c)) <= Radius;
            Bounds b = other.Box();
            Vector2 closest = new Vector2(Mathf.Clamp(c.x, b.min.x, b.max.x), Mathf.Clamp(c.y, b.min.y, b.max.y));
            return Vector2.Distance(c, closest) <= Radius;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.Components<Rigidbody2D>())
            {
                // A kinematic body here moves by its velocity but ignores angularVelocity, whereas
                // Unity also turns a kinematic Rigidbody2D by its angular velocity.
                if (rb.isKinematic) { rb.transform.position += (Vector3)(rb.velocity * dt); continue; }
                rb.velocity += gravity * rb.gravityScale * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.angularVelocity != 0) rb.transform.Rotate(new Vector3(0, 0, rb.angularVelocity * dt));
            }

            // Sweep along x, then send a message for each pair that has just begun to overlap.
            var colliders = Engine.Components<Collider2D>().Where(c => c.enabled).Select(c => (c, box: c.Box(), body: c.attachedRigidbody != null))
                .OrderBy(e => e.box.min.x).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var fresh = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count && colliders[j].box.min.x <= colliders[i].box.max.x; j++)
                {
                    var a = colliders[i]; var b = colliders[j];
                    if (!a.body && !b.body) continue;
                    if (a.c.gameObject == b.c.gameObject || !a.c.Overlaps(b.c)) continue;
                    var key = a.c.GetHashCode() < b.c.GetHashCode() ? (a.c, b.c) : (b.c, a.c);
                    now.Add(key);
                    if (!contacts.Contains(key)) fresh.Add(key);
                }
            contacts = now;
            foreach (var (a, b) in fresh)
            {
                if (!a || !b) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    a.SendMessage("OnTriggerEnter2D", b);
                    if (a && b) b.SendMessage("OnTriggerEnter2D", a);
                }
                else
                {
                    // Non-trigger pairs only get OnCollisionEnter2D here: the bodies are never
                    // pushed apart, and no Stay or Exit messages are sent, unlike Unity.
                    a.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
                    if (a && b) b.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }

        /// <summary>
        /// The default mask here covers every layer, while Unity's Physics2D.Linecast defaults to
        /// DefaultRaycastLayers, which leaves out the Ignore Raycast layer.
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return Linecast(start, end, ~0); }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (var c in Engine.Components<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // The segment is tested against the collider's axis-aligned bounds. So a circle or
                // a turned box can be hit in the corners of its bounds, where Unity tests the real
                // shape and reports no hit.
                if (Physics.SegmentBox(start, end, c.Box(), out float t) && t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D { collider = c, point = Vector2.Lerp(start, end, t) };
                }
            }
            return best;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            // The size ignores the transform's rotation, so a turned box keeps its unturned
            // extents, while Unity's bounds grow to enclose the rotated box.
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z))); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal float Radius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * Radius); } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static IEnumerable<Collider> Colliders()
        {
            return Engine.Components<Collider>().Where(c => c.enabled).ToList();
        }

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.Components<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                float d;
                // A ray that starts inside a collider hits it here, at distance zero for a box or
                // at the far side of a sphere. Unity's 3D Raycast does not detect colliders that
                // contain its origin. Every layer is tested here, unlike Unity's default, which
                // skips Ignore Raycast.
                bool ok = c is SphereCollider s ? RaySphere(ray, s.bounds.center, s.Radius, out d) : RayBox(ray, c.bounds, out d);
                if (ok && d <= best) { best = d; hit = new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d }; }
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return c is SphereCollider s ? Vector3.Distance(position, b.center) <= radius + s.Radius : Vector3.Distance(position, p) <= radius;
            }).ToArray();
        }

        static bool RaySphere(Ray ray, Vector3 centre, float radius, out float d)
        {
            Vector3 oc = ray.origin - centre;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - radius * radius, disc = b * b - c;
            d = -b - Mathf.Sqrt(Mathf.Max(disc, 0));
            if (d < 0) d = -b + Mathf.Sqrt(Mathf.Max(disc, 0));
            return disc >= 0 && d >= 0;
        }

        // Slab test of a ray against an axis-aligned box; d is the distance to the entry point.
        static bool RayBox(Ray ray, Bounds b, out float d)
        {
            float tmin = 0f, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                float dir = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                if (Mathf.Abs(dir) < 1e-9f) { if (o < lo || o > hi) { d = 0; return false; } continue; }
                float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
            }
            d = tmin;
            return tmin <= tmax;
        }

        internal static bool SegmentBox(Vector2 a, Vector2 b, Bounds box, out float t)
        {
            Vector3 dir = b - a;
            float length = dir.magnitude;
            box.size = new Vector3(box.size.x, box.size.y, 1f);
            bool hit = RayBox(new Ray(new Vector3(a.x, a.y, box.center.z), length > 0 ? dir : Vector3.right), box, out float d);
            t = length > 0 ? d / length : 0f;
            return hit && d <= length;
        }
    }
}
