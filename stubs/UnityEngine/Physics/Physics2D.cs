// Stand-in for UnityEngine.Physics2D (Unity 2D physics): queries over live colliders, and the fixed-step
// simulation (gravity, velocity, blocking by solid colliders, trigger messages) the Engine runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        const float Skin = 1e-3f;          // tolerance for resting contact in movement
        const float MaxSubstep = 0.25f;

        // ---------------- live colliders ----------------

        static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
            return list;
        }

        static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        static IEnumerable<Collider2D> Queryable(int layerMask) =>
            LiveColliders().Where(c => InMask(c, layerMask));

        // ---------------- casts ----------------

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => First(Cast(origin, 0f, direction, distance, layerMask));

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) => First(Cast(origin, radius, direction, distance, layerMask));

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) => Cast(origin, radius, direction, distance, layerMask).ToArray();

        static RaycastHit2D First(List<RaycastHit2D> hits) => hits.Count > 0 ? hits[0] : default(RaycastHit2D);

        // Sweeps a circle (radius 0 = ray) along direction; hits sorted by distance, then by how close
        // the collider is to origin (for colliders already touching at the start).
        static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var moving = dir.sqrMagnitude > 0f && distance > 0f;
            if (float.IsInfinity(distance) || distance > 1e6f) distance = 1e6f;
            var hits = new List<KeyValuePair<float, RaycastHit2D>>();
            foreach (var c in Queryable(layerMask))
            {
                var s = c.GetShape();
                var sep = s.DistanceTo(origin);
                // Hits here carry only the collider and, for swept hits, the distance; Unity also
                // fills in point, normal and fraction.
                if (sep <= radius) hits.Add(new KeyValuePair<float, RaycastHit2D>(sep, new RaycastHit2D { collider = c }));
                else if (moving && SweepHit(s, origin, radius, dir, distance, out var t))
                    hits.Add(new KeyValuePair<float, RaycastHit2D>(0f, new RaycastHit2D { collider = c, distance = t }));
            }
            return hits.OrderBy(h => h.Value.distance).ThenBy(h => h.Key).Select(h => h.Value).ToList();
        }

        // Entry distance of a circle moving from o along unit d against shape s (box widened by r).
        static bool SweepHit(Shape s, Vector2 o, float r, Vector2 d, float maxDist, out float t)
        {
            t = 0f;
            if (s.circle)
            {
                var R = s.radius + r;
                var m = o - s.center;
                var b = Vector2.Dot(m, d);
                var c = m.sqrMagnitude - R * R;
                if (c > 0f && b > 0f) return false;
                var disc = b * b - c;
                if (disc < 0f) return false;
                t = Math.Max(0f, -b - (float)Math.Sqrt(disc));
                return t <= maxDist;
            }
            var lo = s.center - s.half - new Vector2(r, r);
            var hi = s.center + s.half + new Vector2(r, r);
            float tmin = 0f, tmax = maxDist;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, la = axis == 0 ? lo.x : lo.y, ha = axis == 0 ? hi.x : hi.y;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < la || oa > ha) return false;
                    continue;
                }
                float t1 = (la - oa) / da, t2 = (ha - oa) / da;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }

        // ---------------- overlaps ----------------

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => Overlapping(Shape.Circle(point, radius), layerMask);

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // Unity tests the rotated box itself; this stub tests the axis-aligned box that
            // encloses it, so at angles other than multiples of 90 it can also return colliders
            // lying only in the corner gaps.
            var rot = Quaternion.Euler(0f, 0f, angle);
            var ax = rot * new Vector3(size.x * 0.5f, 0f, 0f);
            var ay = rot * new Vector3(0f, size.y * 0.5f, 0f);
            var half = new Vector2(Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y));
            return Overlapping(Shape.Box(point, half), layerMask);
        }

        static Collider2D[] Overlapping(Shape area, int layerMask) =>
            Queryable(layerMask).Where(c => Shape.Overlap(area, c.GetShape(), 0f)).ToArray();

        // ---------------- simulation ----------------

        static HashSet<Pair> contacts = new HashSet<Pair>(); // touching pairs with a trigger among them

        static Physics2D()
        {
            Engine.OnReset += () => { contacts.Clear(); };
        }

        /// <summary>One fixed step: move bodies, then send contact messages. Called by Engine.</summary>
        internal static void Step(float dt)
        {
            var cols = LiveColliders();
            var attached = new Dictionary<Collider2D, Rigidbody2D>(RefEq<Collider2D>.Instance);
            foreach (var c in cols) { var rb = c.attachedRigidbody; attached[c] = Live(rb) ? rb : null; }

            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                if (Live(body)) Integrate(body, dt, cols, attached);

            UpdateContacts(cols, attached);
        }

        static bool Live(Rigidbody2D rb) => rb != null && rb.gameObject.activeInHierarchy;

        static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (ReferenceEquals(t, root)) return true;
            return false;
        }

        static void Integrate(Rigidbody2D body, float dt, List<Collider2D> cols, Dictionary<Collider2D, Rigidbody2D> attached)
        {
            var tr = body.transform;
            var force = body.force;
            body.force = Vector2.zero;
            var v = body.velocity;
            if (!body.isKinematic)
            {
                // Force is applied as if mass were 1, and no drag or rotation is simulated; Unity
                // divides force by the body's mass, applies drag and integrates angular motion.
                v += gravity * (body.gravityScale * dt) + force * dt;
            }
            var delta = v * dt;
            if (delta.sqrMagnitude == 0f) { body.velocity = v; return; }

            var own = new List<Shape>();
            var blockers = new List<Shape>();
            if (!body.isKinematic)
            {
                var ownCols = new List<Collider2D>();
                foreach (var c in cols)
                    if (!c.isTrigger && ReferenceEquals(attached[c], body)) ownCols.Add(c);
                foreach (var c in cols)
                {
                    if (c.isTrigger || IsUnder(c.transform, tr)) continue;
                    var rb = attached[c];
                    // Only static colliders and kinematic bodies block here, so two dynamic bodies
                    // pass through each other, where Unity would make them collide.
                    if (rb != null && (ReferenceEquals(rb, body) || !rb.isKinematic)) continue;
                    blockers.Add(c.GetShape());
                }
                // Blocking compares only the min and max extents of each shape, one axis at a
                // time, rather than the true outlines Unity collides.
                if (blockers.Count > 0) foreach (var c in ownCols) own.Add(c.GetShape());
            }

            var moved = Vector2.zero;
            if (own.Count == 0) moved = delta;
            else
            {
                int n = Math.Min(32, Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(delta.x), Math.Abs(delta.y)) / MaxSubstep)));
                var step = delta / n;
                for (int i = 0; i < n; i++)
                {
                    if (step.x != 0f)
                    {
                        var sx = ClipAxis(own, blockers, moved, step.x, true);
                        // A blocked axis just has its velocity zeroed; no bounce or friction is
                        // computed, unlike Unity's physics materials.
                        if (sx != step.x) { v.x = 0f; step.x = 0f; }
                        moved.x += sx;
                    }
                    if (step.y != 0f)
                    {
                        var sy = ClipAxis(own, blockers, moved, step.y, false);
                        if (sy != step.y) { v.y = 0f; step.y = 0f; }
                        moved.y += sy;
                    }
                }
            }
            var p = tr.position;
            tr.position = new Vector3(p.x + moved.x, p.y + moved.y, p.z);
            body.velocity = v;
        }

        // Largest part of a move along one axis that does not push an own shape into a blocker it was
        // not already inside.
        static float ClipAxis(List<Shape> own, List<Shape> blockers, Vector2 moved, float s, bool xAxis)
        {
            foreach (var o in own)
            {
                Vector2 omin = o.min + moved, omax = o.max + moved;
                foreach (var b in blockers)
                {
                    Vector2 bmin = b.min, bmax = b.max;
                    // overlap on the other axis
                    var cross = xAxis ? Math.Min(omax.y, bmax.y) - Math.Max(omin.y, bmin.y)
                                      : Math.Min(omax.x, bmax.x) - Math.Max(omin.x, bmin.x);
                    if (cross <= Skin) continue;
                    float lo = xAxis ? omin.x : omin.y, hi = xAxis ? omax.x : omax.y;
                    float blo = xAxis ? bmin.x : bmin.y, bhi = xAxis ? bmax.x : bmax.y;
                    if (s > 0f && hi <= blo + Skin && hi + s > blo) s = Math.Max(0f, blo - hi);
                    else if (s < 0f && lo >= bhi - Skin && lo + s < bhi) s = Math.Min(0f, bhi - lo);
                }
            }
            return s;
        }

        static void UpdateContacts(List<Collider2D> cols, Dictionary<Collider2D, Rigidbody2D> attached)
        {
            var shapes = new Dictionary<Collider2D, Shape>(RefEq<Collider2D>.Instance);
            foreach (var c in cols) shapes[c] = c.GetShape();

            var current = new HashSet<Pair>();
            var order = new List<Pair>();
            for (int i = 0; i < cols.Count; i++)
            {
                var a = cols[i];
                var ra = attached[a];
                if (ra == null) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    if (i == j) continue;
                    var b = cols[j];
                    var rb = attached[b];
                    if (rb != null && j < i) continue; // both have bodies: handled once
                    if (ReferenceEquals(ra, rb) || !(a.isTrigger || b.isTrigger)) continue;
                    var pair = new Pair(a, b);
                    if (Shape.Overlap(shapes[a], shapes[b], 0f) && current.Add(pair)) order.Add(pair);
                }
            }

            var previous = contacts;
            contacts = current;

            foreach (var pair in previous)
                if (!current.Contains(pair)) Notify(pair, "Exit");
            // Only OnTrigger messages are sent; Unity also sends OnCollisionEnter2D, Stay and Exit
            // for solid contacts, which this stub never reports.
            foreach (var pair in order) Notify(pair, previous.Contains(pair) ? "Stay" : "Enter");
        }

        static void Notify(Pair pair, string phase)
        {
            Send(pair.a, pair.b, phase);
            Send(pair.b, pair.a, phase);
        }

        static void Send(Collider2D self, Collider2D other, string phase)
        {
            if (self == null || !self.gameObject.activeInHierarchy) return;
            var method = "OnTrigger" + phase + "2D";
            Engine.SendMessage(self, method, other);
            var body = self.attachedRigidbody;
            if (body != null && !ReferenceEquals(body.gameObject, self.gameObject) && body.gameObject.activeInHierarchy)
                Engine.SendMessage(body, method, other);
        }

        // Unordered pair of colliders compared by reference.
        struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D a, b;
            public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) =>
                (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object obj) => obj is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }

        sealed class RefEq<T> : IEqualityComparer<T> where T : class
        {
            public static readonly RefEq<T> Instance = new RefEq<T>();
            public bool Equals(T x, T y) => ReferenceEquals(x, y);
            public int GetHashCode(T obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
