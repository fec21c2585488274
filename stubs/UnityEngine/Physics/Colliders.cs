// Stand-in for UnityEngine's colliders and CharacterController: every collider is an axis-aligned box
// in world space (its bounds); see Physics.cs for how ground, blocking and triggers use them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Above flag (value 2), which it reports when the top of a controller hits something,
    /// has no member here, and Move never blocks upward motion.
    /// </summary>
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Below = 4 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>
        /// The box is computed even for a disabled collider or an inactive GameObject, where Unity
        /// gives empty bounds.
        /// </summary>
        public virtual Bounds bounds { get { LocalBox(out var c, out var e); return Physics.ToWorld(transform, c, e); } }
        internal virtual void LocalBox(out Vector3 center, out Vector3 extents) { center = Vector3.zero; extents = Vector3.zero; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 e) { c = center; e = size * 0.5f; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Physics.WorldScale(transform);
                float r = radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(center, s), Vector3.one * (2 * r));
            }
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    // An upright capsule (as its box). Move: non-trigger colliders that the new box would newly
    // overlap block the horizontal part (colliders whose top is within stepOffset of the feet are
    // stepped onto instead); the feet never go below the ground (Physics.GroundY).
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2f;
        public float radius = 0.5f;
        public float stepOffset = 0.3f;

        Vector3 _moved;
        float _dt;
        int _frame = -10;
        CollisionFlags _flags;

        public Vector3 velocity => Time.frameCount - _frame > 1 || _dt <= 0 ? Vector3.zero : _moved / _dt;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Physics.WorldScale(transform);
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z)), h = Math.Max(height * Math.Abs(s.y), 2 * r);
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(center, s), new Vector3(2 * r, h, 2 * r));
            }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            // A disabled or inactive controller returns None silently here, whereas Unity also
            // logs an error that Move was called on an inactive controller.
            if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
            Transform t = transform;
            Vector3 from = t.position, to = from + motion;
            Bounds b0 = bounds, b1 = b0;
            b1.center += motion;
            float feet = b0.min.y - from.y;
            var hits = new List<Collider>();
            var near = new List<Bounds>();
            _flags = CollisionFlags.None;
            foreach (var c in Physics.Solids(this))
            {
                Bounds cb = c.bounds;
                if (cb.max.y <= b0.min.y + stepOffset || cb.Intersects(b0)) continue;
                near.Add(cb);
                if (cb.Intersects(b1)) hits.Add(c);
            }
            // Blocked sideways it slides: only the x or z part of the move that runs into a solid is dropped.
            bool Meets(float dx, float dz)
            {
                Bounds b = b0;
                b.center += new Vector3(dx, motion.y, dz);
                return near.Exists(cb => cb.Intersects(b));
            }
            if (hits.Count > 0)
            {
                _flags |= CollisionFlags.Sides;
                if (Meets(motion.x, 0)) to.x = from.x;
                if (Meets(to.x - from.x, motion.z)) to.z = from.z;
            }
            float ground = Physics.GroundY(to, b0.min.y + stepOffset, this, out Collider g);
            if (to.y + feet <= ground + 1e-4f && motion.y <= 0)
            {
                to.y = Math.Max(to.y, ground - feet);
                _flags |= CollisionFlags.Below;
                if (g) hits.Add(g);
            }
            t.position = to;

            if (_frame != Time.frameCount) { _frame = Time.frameCount; _moved = Vector3.zero; }
            _moved += to - from;
            _dt = Time.deltaTime;
            foreach (var c in hits)
            {
                if (!c) continue;
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = motion.normalized },
                    SendMessageOptions.DontRequireReceiver);
            }
            return _flags;
        }
    }
}
