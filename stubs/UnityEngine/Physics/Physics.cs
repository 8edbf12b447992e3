// Stand-in for Unity's UnityEngine physics (Physics, Ray, RaycastHit, colliders, Rigidbody): no bodies are simulated (nothing is pushed or falls),
// but the queries and trigger contacts test the enabled colliders of live active objects, each by its shape in the world: a sphere collider as
// its sphere, a box or capsule collider as its box of bounds, under its transform's position and scale (rotation aside).
// Each frame, after Start, a pair of colliders (one a trigger) that starts to overlap sends OnTriggerEnter(Collider) to the scripts of both objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) { return Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction).Length > 0; }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) { return Cast(ray.origin, 0f, ray.direction, maxDistance, layerMask, queryTriggerInteraction); }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) { return Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var found = new List<Collider>();
            foreach (var c in Collider.Live()) if (Takes(c, layerMask, queryTriggerInteraction) && (c.Shape().Closest(position) - position).magnitude <= radius) found.Add(c);
            return found.ToArray();
        }

        // A trigger is hit unless the query ignores triggers (UseGlobal hits them, as Unity's default setting does).
        static bool Takes(Collider c, int layerMask, QueryTriggerInteraction query) { return (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && query == QueryTriggerInteraction.Ignore); }

        // The colliders a sphere of the radius (0 for a ray) meets moving along the direction, nearest first; those it starts in at distance 0.
        static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var c in Collider.Live())
            {
                if (!Takes(c, layerMask, query)) continue;
                var shape = c.Shape();
                float t = shape.Cast(origin, radius, dir, maxDistance);
                if (t >= 0f) hits.Add(new RaycastHit { collider = c, distance = t, point = shape.Closest(origin + dir * t) });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        internal static void SendTriggers()
        {
            var live = Collider.Live();
            var shapes = live.ConvertAll(c => c.Shape());
            var touching = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var pair = (live[i], live[j]);
                    if (!live[i].isTrigger && !live[j].isTrigger || live[i].gameObject == live[j].gameObject || !shapes[i].Overlaps(shapes[j])) continue;
                    touching.Add(pair);
                    if (!s_Touching.Contains(pair)) entered.Add(pair);
                }
            s_Touching = touching;
            foreach (var (a, b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        static void Enter(Collider c, Collider other)
        {
            if (!c.m_Live || !other.m_Live) return;
            foreach (var script in c.gameObject.m_Components.ToArray()) if (script is MonoBehaviour) EngineHost.SendMessage(script, "OnTriggerEnter", other);
        }

        internal static void Reset()
        {
            Collider.s_All.Clear();
            s_Touching.Clear();
        }
    }

    // A collider's place in the world: a sphere (radius >= 0) or a box of half extents (radius < 0).
    internal struct Shape
    {
        public Vector3 center, extents;
        public float radius;

        static float At(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        public Vector3 Closest(Vector3 p)
        {
            if (radius >= 0f)
            {
                var d = p - center;
                float m = d.magnitude;
                return m <= radius ? p : center + d * (radius / m);
            }
            return new Vector3(Mathf.Clamp(p.x, center.x - extents.x, center.x + extents.x), Mathf.Clamp(p.y, center.y - extents.y, center.y + extents.y), Mathf.Clamp(p.z, center.z - extents.z, center.z + extents.z));
        }

        public bool Overlaps(Shape other)
        {
            if (radius >= 0f) return (other.Closest(center) - center).magnitude <= radius;
            if (other.radius >= 0f) return other.Overlaps(this);
            for (int axis = 0; axis < 3; axis++)
                if (Math.Abs(At(center, axis) - At(other.center, axis)) > At(extents, axis) + At(other.extents, axis)) return false;
            return true;
        }

        // How far a sphere of radius s from o along the unit direction d goes before it touches the shape (a box grown by s), or -1.
        public float Cast(Vector3 o, float s, Vector3 d, float max)
        {
            if ((Closest(o) - o).magnitude <= s) return 0f;
            if (radius >= 0f)
            {
                var oc = o - center;
                float r = radius + s, b = Vector3.Dot(oc, d), disc = b * b - (oc.sqrMagnitude - r * r);
                if (disc < 0f) return -1f;
                float t = -b - (float)Math.Sqrt(disc);
                return t >= 0f && t <= max ? t : -1f;
            }
            float near = 0f, far = max;
            for (int axis = 0; axis < 3; axis++)
            {
                float from = At(o, axis), step = At(d, axis), low = At(center, axis) - At(extents, axis) - s, high = At(center, axis) + At(extents, axis) + s;
                if (Math.Abs(step) < 1e-6f)
                {
                    if (from < low || from > high) return -1f;
                    continue;
                }
                float t1 = (low - from) / step, t2 = (high - from) / step;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1f;
            }
            return near;
        }
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> s_All = new List<Collider>();
        internal bool m_ColliderEnabled = true;

        internal Collider() { s_All.Add(this); }

        public bool enabled
        {
            get { return m_ColliderEnabled; }
            set { if (m_ColliderEnabled == value) return; m_ColliderEnabled = value; if (m_GameObject != null) EngineHost.RefreshComponent(this); }
        }

        public bool isTrigger { get; set; }
        internal override bool IsEnabled { get { return m_ColliderEnabled; } }

        // The enabled colliders with a shape on live active objects.
        internal static List<Collider> Live()
        {
            s_All.RemoveAll(c => c.m_Destroyed);
            return s_All.FindAll(c => c.m_Live && c.GetType() != typeof(Collider));
        }

        // A plain Collider (added for a RequireComponent of the base type) has no shape: Live leaves it out.
        internal virtual Shape Shape() { return default(Shape); }

        internal static float Largest(Vector3 v) { return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z))); }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Shape Shape() { return new Shape { center = transform.TransformPoint(center), radius = radius * Largest(transform.lossyScale) }; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Shape Shape() { return new Shape { center = transform.TransformPoint(center), extents = Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f, radius = -1f }; }
    }

    // Stands upright: its bounds are the radius across and half its height (at least the radius) up and down.
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Shape Shape()
        {
            var local = new Vector3(radius, Math.Max(height * 0.5f, radius), radius);
            return new Shape { center = transform.TransformPoint(center), extents = Abs(Vector3.Scale(local, transform.lossyScale)), radius = -1f };
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }
}
