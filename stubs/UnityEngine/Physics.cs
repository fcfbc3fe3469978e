// Stand-in for the Unity engine (UnityEngine): plain physics — box, sphere and capsule colliders, raycasts against them,
// rigidbodies moved by their velocity, and trigger and collision messages for overlapping pairs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        // Local half extents of the collider's box (a sphere's bounding box for spheres).
        internal virtual Vector3 LocalExtents { get { return Vector3.one * 0.5f; } }
        internal virtual bool IsSphere { get { return false; } }
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return LocalExtents.x * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        public Bounds bounds
        {
            get
            {
                if (IsSphere) return new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f);
                Vector3 e = LocalExtents, min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                    min = Vector3.Min(min, p); max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        /// <summary>
        /// Unity's raycasts do not detect a collider whose volume contains the ray's origin, but
        /// this stub does. A ray starting inside a box hits it at distance 0, with the normal
        /// pointing back along the ray. A ray starting inside a sphere hits the sphere's far side.
        /// </summary>
        internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float t;
            Vector3 normal;
            if (IsSphere)
            {
                Vector3 oc = ray.origin - WorldCenter;
                float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
                if (disc < 0f) return false;
                t = -b - Mathf.Sqrt(disc);
                if (t < 0f) t = -b + Mathf.Sqrt(disc);
                if (t < 0f) return false;
                normal = (ray.GetPoint(t) - WorldCenter).normalized;
            }
            else
            {
                Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
                Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
                Vector3 e = LocalExtents;
                float tmin = 0f, tmax = float.MaxValue;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < -e[i] || o[i] > e[i]) return false; continue; }
                    float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    tmax = Mathf.Min(tmax, t2);
                    if (tmin > tmax) return false;
                }
                t = tmin;
                Vector3 ln = Vector3.zero;
                if (axis >= 0) ln[axis] = d[axis] > 0 ? -1f : 1f;
                normal = axis >= 0 ? transform.TransformDirection(ln) : -ray.direction;
            }
            if (t > maxDistance) return false;
            hit = new RaycastHit { point = ray.GetPoint(t), normal = normal, distance = t, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalExtents { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 LocalExtents { get { return Vector3.one * radius; } }
        internal override bool IsSphere { get { return true; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        /// <summary>
        /// A capsule is handled as the box that bounds it, in raycasts and overlaps alike, where
        /// Unity uses the rounded capsule shape.
        /// </summary>
        internal override Vector3 LocalExtents
        {
            get { Vector3 e = Vector3.one * radius; e[direction] = Mathf.Max(radius, height * 0.5f); return e; }
        }
    }

    /// <summary>
    /// A mesh collider has no shape of its own here and acts as the unit box of the base class,
    /// unlike Unity, which tests against the mesh itself.
    /// </summary>
    public class MeshCollider : Collider { }

    // 2-D colliders are not simulated; they keep their state.
    public class Collider2D : Behaviour { public bool isTrigger; }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic, freezeRotation;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void WakeUp() { }
        public void Sleep() { velocity = angularVelocity = Vector3.zero; }
        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion q) { transform.rotation = q; }

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0f) velocity *= Mathf.Clamp01(1f - drag * dt);
            transform.position += velocity * dt;
            if (!freezeRotation && angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * transform.rotation;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders()
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, distance, out RaycastHit h) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            }
            return any;
        }
        public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray, out _, distance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out _, distance, layerMask);
        }
        public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, distance, out RaycastHit h)) hits.Add(h);
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Overlap(Collider a, Collider b, out Vector3 point, out Vector3 normal, out float depth)
        {
            point = normal = Vector3.zero;
            depth = 0f;
            if (a.IsSphere && b.IsSphere)
            {
                Vector3 d = a.WorldCenter - b.WorldCenter;
                if (d.magnitude > a.WorldRadius + b.WorldRadius) return false;
                depth = a.WorldRadius + b.WorldRadius - d.magnitude;
                normal = d.normalized;
                point = b.WorldCenter + normal * b.WorldRadius;
                return true;
            }
            if (a.IsSphere || b.IsSphere)
            {
                Collider s = a.IsSphere ? a : b, box = a.IsSphere ? b : a;
                Bounds bb = box.bounds;
                Vector3 c = s.WorldCenter, closest = Vector3.Max(bb.min, Vector3.Min(bb.max, c));
                if ((closest - c).magnitude > s.WorldRadius) return false;
                depth = s.WorldRadius - (closest - c).magnitude;
                point = closest;
                normal = (a.IsSphere ? c - closest : closest - c).normalized;
                return true;
            }
            // Two boxes are compared by their world axis-aligned bounds, so rotated boxes count as
            // overlapping wherever their bounding boxes do; Unity tests the oriented shapes.
            Bounds ab = a.bounds, bb2 = b.bounds;
            if (!ab.Intersects(bb2)) return false;
            Vector3 lap = Vector3.Min(ab.max, bb2.max) - Vector3.Max(ab.min, bb2.min);
            depth = Mathf.Min(lap.x, lap.y, lap.z);
            point = (Vector3.Max(ab.min, bb2.min) + Vector3.Min(ab.max, bb2.max)) * 0.5f;
            normal = (ab.center - bb2.center).normalized;
            return true;
        }

        // One fixed step: bodies move, then every overlapping pair with a rigidbody gets its messages.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody r in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
                if (!r.destroyed) r.Integrate(dt);
            List<Collider> all = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // A kinematic body touching a collider that has no body still gets collision
                    // messages here, whereas Unity sends none for that pair.
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (!Overlap(a, b, out Vector3 point, out Vector3 normal, out float depth)) continue;
                    var pair = (a, b);
                    now.Add(pair);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger) Separate(ra, rb, normal, depth);
                    bool entered = !touching.Contains(pair);
                    if (trigger) { Trigger(a, b, entered ? "OnTriggerEnter" : "OnTriggerStay"); Trigger(b, a, entered ? "OnTriggerEnter" : "OnTriggerStay"); }
                    else
                    {
                        string m = entered ? "OnCollisionEnter" : "OnCollisionStay";
                        Send(a, m, MakeCollision(b, a, point, normal, ra, rb));
                        Send(b, m, MakeCollision(a, b, point, -normal, rb, ra));
                    }
                }
            foreach (var pair in touching)
            {
                if (now.Contains(pair)) continue;
                Collider a = pair.Item1, b = pair.Item2;
                if (!a.Live || !b.Live) continue;
                if (a.isTrigger || b.isTrigger) { Trigger(a, b, "OnTriggerExit"); Trigger(b, a, "OnTriggerExit"); }
                else { Send(a, "OnCollisionExit", MakeCollision(b, a, a.WorldCenter, Vector3.zero, null, null)); Send(b, "OnCollisionExit", MakeCollision(a, b, b.WorldCenter, Vector3.zero, null, null)); }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        // A moving body that sinks into a collider without a body is pushed back out along the contact normal (which
        // points from b to a), keeping a slight overlap so that a resting contact stays a contact, and loses the
        // velocity that drove it in.
        static void Separate(Rigidbody ra, Rigidbody rb, Vector3 normal, float depth)
        {
            const float slop = 0.01f;
            // Only a pair with exactly one body is pushed apart; two bodies that meet keep
            // overlapping and keep their velocities, where Unity resolves the contact for both.
            Rigidbody body = rb == null ? ra : ra == null ? rb : null;
            if (body == null || body.isKinematic || depth <= slop) return;
            Vector3 n = body == ra ? normal : -normal;
            body.transform.position += n * (depth - slop);
            float into = Vector3.Dot(body.velocity, n);
            if (into < 0f) body.velocity -= n * into;
        }

        static Collision MakeCollision(Collider other, Collider self, Vector3 point, Vector3 normal, Rigidbody mine, Rigidbody theirs)
        {
            Vector3 rel = (theirs != null ? theirs.velocity : Vector3.zero) - (mine != null ? mine.velocity : Vector3.zero);
            return new Collision
            {
                collider = other,
                relativeVelocity = rel,
                contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } }
            };
        }

        static void Trigger(Collider self, Collider other, string message) { Send(self, message, other); }

        static void Send(Collider self, string message, object arg)
        {
            if (!self.Live) return;
            self.gameObject.Deliver(message, arg);
            Rigidbody r = self.attachedRigidbody;
            if (r != null && r.gameObject != self.gameObject) r.gameObject.Deliver(message, arg);
        }
    }
}
