// Stand-in for UnityEngine.Collider2D, BoxCollider2D and CircleCollider2D (Unity 2D physics):
// world-space boxes and circles; rotation only widens a box to its axis-aligned bounds.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // The body this collider moves with: a Rigidbody2D on this object or above it.
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        public Bounds bounds
        {
            get
            {
                var s = GetShape();
                var z = transform.position.z;
                return new Bounds(new Vector3(s.center.x, s.center.y, z), new Vector3(s.max.x - s.min.x, s.max.y - s.min.y, 0f));
            }
        }

        internal abstract Shape GetShape();

        internal Vector2 WorldScale() => transform.lossyScale;

        internal Vector2 WorldCenter(Vector2 scale)
        {
            var local = new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
            Vector2 p = transform.position;
            return p + (Vector2)(transform.rotation * local);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Shape GetShape()
        {
            var sc = WorldScale();
            var c = WorldCenter(sc);
            var rot = transform.rotation;
            var ax = rot * new Vector3(size.x * 0.5f * Math.Abs(sc.x), 0f, 0f);
            var ay = rot * new Vector3(0f, size.y * 0.5f * Math.Abs(sc.y), 0f);
            var half = new Vector2(Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y));
            return Shape.Box(c, half);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Shape GetShape()
        {
            var sc = WorldScale();
            return Shape.Circle(WorldCenter(sc), radius * Math.Max(Math.Abs(sc.x), Math.Abs(sc.y)));
        }
    }

    // World-space shape: an axis-aligned box or a circle.
    internal struct Shape
    {
        public bool circle;
        public Vector2 center;
        public float radius;
        public Vector2 half;

        public Vector2 min => circle ? new Vector2(center.x - radius, center.y - radius) : center - half;
        public Vector2 max => circle ? new Vector2(center.x + radius, center.y + radius) : center + half;

        public static Shape Box(Vector2 center, Vector2 half) => new Shape { center = center, half = half };
        public static Shape Circle(Vector2 center, float radius) => new Shape { circle = true, center = center, radius = radius };

        // Closest point of the shape to p (p itself when inside).
        public Vector2 ClosestPoint(Vector2 p)
        {
            if (circle)
            {
                var d = p - center;
                return d.sqrMagnitude <= radius * radius ? p : center + d.normalized * radius;
            }
            return new Vector2(Mathf.Clamp(p.x, center.x - half.x, center.x + half.x), Mathf.Clamp(p.y, center.y - half.y, center.y + half.y));
        }

        // Distance from p to the shape (0 inside).
        public float DistanceTo(Vector2 p) => (ClosestPoint(p) - p).magnitude;

        // True when the shapes overlap or lie within margin of each other.
        public static bool Overlap(Shape a, Shape b, float margin)
        {
            if (a.circle && b.circle)
            {
                var r = a.radius + b.radius + margin;
                return (a.center - b.center).sqrMagnitude < r * r;
            }
            if (a.circle) return b.DistanceTo(a.center) < a.radius + margin;
            if (b.circle) return a.DistanceTo(b.center) < b.radius + margin;
            return Math.Abs(a.center.x - b.center.x) < a.half.x + b.half.x + margin
                && Math.Abs(a.center.y - b.center.y) < a.half.y + b.half.y + margin;
        }
    }
}
