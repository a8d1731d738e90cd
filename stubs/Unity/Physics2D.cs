// Stand-in for the Unity engine: plain 2D physics (bodies moved by velocity, trigger enters, ray casts) and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float drag { get; set; }
        public bool isKinematic { get; set; }

        internal override void OnAttach() { Physics2D.bodies.Add(this); }

        /// <summary>
        /// Force mode here adds force times the fixed step straight to velocity, ignoring mass, and
        /// the position argument is unused, so no torque results, unlike Unity, which divides by
        /// mass and turns the body when force is applied off its center.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!isKinematic) velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Empty in this stub: bodies never sleep here, so there is nothing to wake.
        /// </summary>
        public void WakeUp() { }

        /// <summary>
        /// Only moves the transform; bodies never collide or push one another in this stub, unlike
        /// Unity, where non-trigger colliders block and bounce.
        /// </summary>
        internal void Move(float dt)
        {
            if (!isKinematic && drag > 0f) velocity *= 1f / (1f + drag * dt);
            if (velocity.sqrMagnitude == 0f) return;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        static int nextId;
        internal readonly int id = ++nextId;

        internal override void OnAttach() { Physics2D.colliders.Add(this); }

        internal bool Live { get { return !destroyed && enabledFlag && gameObject.activeInHierarchy; } }

        internal float Scale
        {
            get
            {
                var s = transform.lossyScale;
                return Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal Vector2 Center { get { return transform.position; } }
        internal float WorldRadius { get { return radius * Scale; } }
    }

    public class EdgeCollider2D : Collider2D
    {
        static readonly Vector2[] defaultPoints = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        internal Vector2[] edgePoints = defaultPoints;
        internal Vector2 min = new Vector2(-0.5f, 0f), max = new Vector2(0.5f, 0f);

        public Vector2[] points
        {
            get { return (Vector2[])edgePoints.Clone(); }
            set
            {
                if (value == null || value.Length < 2) return;
                edgePoints = (Vector2[])value.Clone();
                min = max = edgePoints[0];
                foreach (var p in edgePoints)
                {
                    min = Vector2.Min(min, p);
                    max = Vector2.Max(max, p);
                }
            }
        }

        public void Reset()
        {
            points = defaultPoints;
        }

        internal Vector2 ToLocal(Vector2 world) { return transform.InverseTransformPoint(world); }
        internal Vector2 ToWorld(Vector2 local) { return transform.TransformPoint(local); }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct Ray2D
    {
        Vector2 rayOrigin, rayDirection;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            rayOrigin = origin;
            rayDirection = direction.normalized;
        }

        public Vector2 origin { get { return rayOrigin; } set { rayOrigin = value; } }
        public Vector2 direction { get { return rayDirection; } set { rayDirection = value.normalized; } }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Sensor" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static HashSet<long> touching = new HashSet<long>();

        sealed class Circle
        {
            public Collider2D collider;
            public Vector2 center;
            public float radius;
        }

        /// <summary>
        /// Only circle–circle and edge–circle pairs are tested, and only OnTriggerEnter2D is sent,
        /// without an isTrigger flag or a Rigidbody2D needed, unlike Unity, which also sends stay,
        /// exit and collision messages and requires a trigger and a body.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (var body in bodies.ToArray())
            {
                if (!body.destroyed && body.gameObject.activeInHierarchy) body.Move(dt);
            }
            var circles = new List<Circle>();
            var edges = new List<EdgeCollider2D>();
            foreach (var c in colliders)
            {
                if (!c.Live) continue;
                if (c is CircleCollider2D circle) circles.Add(new Circle { collider = c, center = circle.Center, radius = circle.WorldRadius });
                else if (c is EdgeCollider2D edge) edges.Add(edge);
            }
            var now = new HashSet<long>();
            var entered = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (var i = 0; i < circles.Count; i++)
            {
                var a = circles[i];
                for (var j = i + 1; j < circles.Count; j++)
                {
                    var b = circles[j];
                    var r = a.radius + b.radius;
                    if ((a.center - b.center).sqrMagnitude < r * r) Touch(a.collider, b.collider, now, entered);
                }
                foreach (var edge in edges)
                {
                    if (EdgeTouches(edge, a.center, a.radius)) Touch(edge, a.collider, now, entered);
                }
            }
            touching = now;
            foreach (var pair in entered)
            {
                if (!pair.Key.Live || !pair.Value.Live) continue;
                Notify(pair.Key.gameObject, pair.Value);
                Notify(pair.Value.gameObject, pair.Key);
            }
        }

        static void Touch(Collider2D a, Collider2D b, HashSet<long> now, List<KeyValuePair<Collider2D, Collider2D>> entered)
        {
            var key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
            now.Add(key);
            if (!touching.Contains(key)) entered.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
        }

        static void Notify(GameObject go, Collider2D other)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) mb.Send("OnTriggerEnter2D", other);
            }
        }

        // The circle is taken into the edge's own space, so its points need no transforming.
        static bool EdgeTouches(EdgeCollider2D edge, Vector2 worldCenter, float worldRadius)
        {
            var scale = edge.Scale;
            if (scale == 0f) return false;
            var center = edge.ToLocal(worldCenter);
            var r = worldRadius / scale;
            if (center.x + r < edge.min.x || center.x - r > edge.max.x || center.y + r < edge.min.y || center.y - r > edge.max.y) return false;
            var pts = edge.edgePoints;
            for (var i = 0; i + 1 < pts.Length; i++)
            {
                var ab = pts[i + 1] - pts[i];
                var len = ab.sqrMagnitude;
                var t = len > 0f ? Mathf.Clamp01(Vector2.Dot(center - pts[i], ab) / len) : 0f;
                if ((pts[i] + ab * t - center).sqrMagnitude < r * r) return true;
            }
            return false;
        }

        /// <summary>
        /// Inside a circle this gives a hit at distance 0 with origin as point; for an edge,
        /// distance and the box test use the edge's local units.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var d = direction.normalized;
            var best = new RaycastHit2D();
            var bestDistance = distance;
            foreach (var c in colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c is CircleCollider2D circle)
                {
                    var center = circle.Center;
                    var r = circle.WorldRadius;
                    var f = origin - center;
                    if (f.sqrMagnitude <= r * r)
                    {
                        Take(ref best, ref bestDistance, c, 0f, origin, -d);
                        continue;
                    }
                    var bq = Vector2.Dot(f, d);
                    var disc = bq * bq - (f.sqrMagnitude - r * r);
                    if (disc < 0f) continue;
                    var t = -bq - Mathf.Sqrt(disc);
                    if (t < 0f) continue;
                    var point = origin + d * t;
                    Take(ref best, ref bestDistance, c, t, point, (point - center).normalized);
                }
                else if (c is EdgeCollider2D edge)
                {
                    var lo = edge.ToLocal(origin);
                    var ld = edge.ToLocal(origin + d) - lo;
                    if (!RayHitsBox(lo, ld, edge.min, edge.max, bestDistance)) continue;
                    var pts = edge.edgePoints;
                    for (var i = 0; i + 1 < pts.Length; i++)
                    {
                        var s = pts[i + 1] - pts[i];
                        var denom = ld.x * s.y - ld.y * s.x;
                        if (Math.Abs(denom) < 1e-12f) continue;
                        var q = pts[i] - lo;
                        var t = (q.x * s.y - q.y * s.x) / denom;
                        var u = (q.x * ld.y - q.y * ld.x) / denom;
                        if (t < 0f || u < 0f || u > 1f || t > bestDistance) continue;
                        var ws = edge.ToWorld(pts[i + 1]) - edge.ToWorld(pts[i]);
                        var normal = new Vector2(-ws.y, ws.x).normalized;
                        if (Vector2.Dot(normal, d) > 0f) normal = -normal;
                        Take(ref best, ref bestDistance, c, t, origin + d * t, normal);
                    }
                }
            }
            return best;
        }

        static bool RayHitsBox(Vector2 o, Vector2 d, Vector2 min, Vector2 max, float length)
        {
            float t0 = 0f, t1 = length;
            for (var axis = 0; axis < 2; axis++)
            {
                var oa = axis == 0 ? o.x : o.y;
                var da = axis == 0 ? d.x : d.y;
                var lo = axis == 0 ? min.x : min.y;
                var hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(da) < 1e-12f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                var ta = (lo - oa) / da;
                var tb = (hi - oa) / da;
                if (ta > tb) (ta, tb) = (tb, ta);
                t0 = Math.Max(t0, ta);
                t1 = Math.Min(t1, tb);
                if (t0 > t1) return false;
            }
            return true;
        }

        static void Take(ref RaycastHit2D best, ref float bestDistance, Collider2D c, float t, Vector2 point, Vector2 normal)
        {
            if (t > bestDistance || (best.collider != null && t >= best.distance)) return;
            bestDistance = t;
            best = new RaycastHit2D
            {
                collider = c,
                point = point,
                normal = normal,
                distance = t
            };
        }
    }
}
