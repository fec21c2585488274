// Stand-in for UnityEngine's Physics, Rigidbody and RaycastHit: a small headless physics on collider boxes.
// Ground under a point is the highest top of a "static" collider (enabled, not a trigger, not a
// CharacterController, no non-kinematic Rigidbody) whose box contains the point in x/z and whose top is
// at most the given height; with none, a rigidbody that starts at or above y = 0 lands on the plane y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;

        /// <summary>
        /// The change goes straight into velocity, scaled by Time.deltaTime, even on a kinematic
        /// body; Unity accumulates forces and applies them in the next physics step with the fixed
        /// time step, and ignores them on kinematic bodies.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static Vector3 WorldScale(Transform t)
        {
            Vector3 s = Vector3.one;
            for (; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
            return s;
        }

        internal static Bounds ToWorld(Transform t, Vector3 center, Vector3 extents)
        {
            Vector3 s = WorldScale(t);
            Quaternion q = t.rotation;
            Vector3 e = Vector3.Scale(extents, s);
            Vector3 ax = Abs(q * new Vector3(e.x, 0, 0)), ay = Abs(q * new Vector3(0, e.y, 0)), az = Abs(q * new Vector3(0, 0, e.z));
            return new Bounds(t.position + q * Vector3.Scale(center, s), (ax + ay + az) * 2);
        }
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        static bool Within(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        static IEnumerable<Collider> Live() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled);

        // Non-trigger colliders outside the mover's own hierarchy.
        internal static IEnumerable<Collider> Solids(Component self) =>
            Live().Where(c => !c.isTrigger && !Within(c.transform, self.transform));

        internal static float GroundY(Vector3 p, float maxTop, Component self, out Collider ground)
        {
            float best = float.NegativeInfinity;
            ground = null;
            foreach (var c in Solids(self))
            {
                if (c is CharacterController) continue;
                var rb = c.attachedRigidbody;
                if (rb && !rb.isKinematic) continue;
                Bounds b = c.bounds;
                Vector3 mn = b.min, mx = b.max;
                if (p.x < mn.x || p.x > mx.x || p.z < mn.z || p.z > mx.z || mx.y > maxTop || mx.y <= best) continue;
                best = mx.y;
                ground = c;
            }
            return best;
        }

        // Called by EngineLoop.Frame after Update: rigidbodies move, then trigger enter/exit messages.
        internal static void Simulate(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic || dt <= 0) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                if (rb.velocity == Vector3.zero) continue;
                Transform t = rb.transform;
                Vector3 p = t.position, np = p + rb.velocity * dt;
                var own = rb.GetComponentsInChildren<Collider>().Where(c => c.enabled && !c.isTrigger).ToArray();
                float bottom = own.Length > 0 ? own.Min(c => c.bounds.min.y) : p.y, feet = bottom - p.y;
                if (rb.velocity.y <= 0)
                {
                    float g = GroundY(np, bottom + 1e-3f, rb, out _);
                    if (float.IsNegativeInfinity(g) && bottom >= -1e-3f) g = 0;
                    if (np.y + feet <= g) { np.y = g - feet; rb.velocity = Vector3.zero; }
                }
                t.position = np;
            }

            var cols = Live().ToArray();
            var boxes = cols.Select(c => c.bounds).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Any overlapping pair with at least one trigger is tracked here even when
                    // neither side has a Rigidbody, whereas Unity sends trigger messages only when
                    // one side has a Rigidbody or a CharacterController.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject || !boxes[i].Intersects(boxes[j])) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var entered = now.Where(p => !_touching.Contains(p)).ToList();
            var exited = _touching.Where(p => !now.Contains(p)).ToList();
            _touching = now;
            // Only enter and exit are sent; Unity also sends OnTriggerStay on every physics step
            // while a pair keeps touching.
            foreach (var (a, b) in entered) Send("OnTriggerEnter", a, b);
            foreach (var (a, b) in exited) Send("OnTriggerExit", a, b);
        }

        static void Send(string msg, Collider a, Collider b)
        {
            if (a && b && a.gameObject.activeInHierarchy) a.gameObject.SendMessage(msg, b, SendMessageOptions.DontRequireReceiver);
            if (a && b && b.gameObject.activeInHierarchy) b.gameObject.SendMessage(msg, a, SendMessageOptions.DontRequireReceiver);
        }

        // Rays hit collider boxes (triggers too, as Unity's default) on the masked layers; a box that
        // contains the origin is not hit. Results are sorted by distance.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            var ray = new Ray(origin, direction);
            if (ray.direction == Vector3.zero) return hits;
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (b.Contains(origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) continue;
                hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = Cast(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) =>
            Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        /// <summary>
        /// Hits come nearest first here, while Unity's RaycastAll guarantees no order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(ray.origin, ray.direction, maxDistance, layerMask).ToArray();
    }
}
