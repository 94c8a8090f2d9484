// Stand-in for the Unity engine: colliders, Rigidbody and Physics (raycasts, overlap, trigger messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class PhysicMaterial : Object { }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public abstract Bounds bounds { get; }
        internal abstract bool Intersect(Ray ray, out float distance, out Vector3 normal);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            float d;
            Vector3 n;
            hitInfo = new RaycastHit();
            if (!Intersect(ray, out d, out n) || d > maxDistance) return false;
            hitInfo.point = ray.GetPoint(d);
            hitInfo.normal = n;
            hitInfo.distance = d;
            hitInfo.collider = this;
            return true;
        }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        // A box in the collider's local space, tested in that space (rotation and scale included).
        internal bool IntersectLocalBox(Ray ray, Bounds box, out float distance, out Vector3 normal)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformVector(ray.direction);
            distance = 0f;
            normal = Vector3.zero;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            float sign = 1f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < box.min[i] || o[i] > box.max[i]) return false;
                    continue;
                }
                float t1 = (box.min[i] - o[i]) / d[i], t2 = (box.max[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > tmin)
                {
                    tmin = Math.Min(t1, t2);
                    axis = i;
                    sign = t1 < t2 ? -1f : 1f;
                }
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < Math.Max(tmin, 0f)) return false;
            // A ray that starts inside the box hits it at distance 0 here, while Unity's raycasts
            // do not detect a collider that contains the ray origin.
            distance = Math.Max(tmin, 0f);
            Vector3 local = Vector3.zero;
            local[axis] = sign;
            normal = transform.TransformDirection(local).normalized;
            return true;
        }

        internal Bounds WorldBounds(Bounds local)
        {
            Bounds b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 e = local.extents;
                b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            }
            return b;
        }

        internal float MaxScale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return WorldBounds(new Bounds(center, size)); } }
        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal) { return IntersectLocalBox(ray, new Bounds(center, size), out distance, out normal); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius { get { return radius * MaxScale; } }
        public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f); } }
        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            bool hit = Physics.RaySphere(ray, WorldCenter, WorldRadius, out distance);
            normal = hit ? (ray.GetPoint(distance) - WorldCenter).normalized : Vector3.zero;
            return hit;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 axis = Vector3.zero;
            axis[direction] = Math.Max(0f, height / 2f - radius);
            a = transform.TransformPoint(center - axis);
            b = transform.TransformPoint(center + axis);
            r = radius * MaxScale;
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 a, b;
                float r;
                Segment(out a, out b, out r);
                Bounds box = new Bounds(a, Vector3.one * r * 2f);
                box.Encapsulate(new Bounds(b, Vector3.one * r * 2f));
                return box;
            }
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 a, b;
            float r;
            Segment(out a, out b, out r);
            distance = float.PositiveInfinity;
            Vector3 ab = b - a, ao = ray.origin - a, d = ray.direction;
            float abab = Vector3.Dot(ab, ab), abd = Vector3.Dot(ab, d), abao = Vector3.Dot(ab, ao);
            float qa = abab - abd * abd, qb = abab * Vector3.Dot(ao, d) - abao * abd, qc = abab * Vector3.Dot(ao, ao) - abao * abao - r * r * abab;
            float disc = qb * qb - qa * qc;
            if (Math.Abs(qa) > 1e-9f && disc >= 0f)
            {
                float t = (-qb - (float)Math.Sqrt(disc)) / qa;
                float along = abao + t * abd;
                if (t >= 0f && along >= 0f && along <= abab) distance = t;
            }
            float ts;
            if (Physics.RaySphere(ray, a, r, out ts)) distance = Math.Min(distance, ts);
            if (Physics.RaySphere(ray, b, r, out ts)) distance = Math.Min(distance, ts);
            if (float.IsPositiveInfinity(distance))
            {
                normal = Vector3.zero;
                return false;
            }
            Vector3 p = ray.GetPoint(distance);
            float k = abab > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / abab) : 0f;
            normal = (p - (a + ab * k)).normalized;
            return true;
        }
    }

    // Tested as the bounds of its mesh.
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
        Bounds Local { get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); } }
        public override Bounds bounds { get { return WorldBounds(Local); } }
        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal) { return IntersectLocalBox(ray, Local, out distance, out normal); }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Unity scales ForceMode.Force by the fixed time step and divides it by mass, and scales
        /// Acceleration by the time step; here both add the raw vector to velocity at once, and
        /// only Impulse is divided by mass (a force of 10 on mass 2 adds 10, not 10 × 0.02 / 2).
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse ? force / mass : force; }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        /// <summary>
        /// Sleep and WakeUp do nothing in this stub.
        /// </summary>
        public void Sleep() { }
        public void WakeUp() { }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static bool RaySphere(Ray ray, Vector3 center, float radius, out float distance)
        {
            Vector3 oc = ray.origin - center;
            float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - radius * radius, disc = b * b - c;
            distance = 0f;
            if (disc < 0f) return false;
            float s = (float)Math.Sqrt(disc);
            // From inside a sphere this takes the far root and reports a hit, whereas Unity misses
            // colliders that contain the ray origin.
            distance = -b - s >= 0f ? -b - s : -b + s;
            return distance >= 0f;
        }

        static List<Collider> Colliders(int layerMask)
        {
            return World.Find(typeof(Collider), false).ConvertAll(o => (Collider)o).FindAll(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
            }
            // Hits are sorted nearest first here; Unity gives RaycastAll results in no set order.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), maxDistance, layerMask);
        }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, (end - start).magnitude, layerMask);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).FindAll(c => Overlaps(c, position, radius)).ToArray();
        }

        static bool Overlaps(Collider c, Vector3 position, float radius)
        {
            SphereCollider s = c as SphereCollider;
            if (s != null) return (s.WorldCenter - position).magnitude <= s.WorldRadius + radius;
            // Boxes, capsules and meshes are tested by their world axis-aligned bounds, so a
            // rotated box overlaps more space here than in Unity, which tests the real shape.
            return c.bounds.SqrDistance(position) <= radius * radius;
        }

        static bool Overlaps(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
            if (sa != null) return Overlaps(b, sa.WorldCenter, sa.WorldRadius);
            if (sb != null) return Overlaps(a, sb.WorldCenter, sb.WorldRadius);
            // Two non-sphere colliders count as overlapping when their axis-aligned bounds
            // intersect, which is looser than Unity's shape tests.
            return a.bounds.Intersects(b.bounds);
        }

        internal static void Reset() { s_touching.Clear(); }

        // Trigger pairs: at least one trigger and one rigidbody, as Unity asks.
        internal static void UpdateTriggers()
        {
            List<Collider> all = Colliders(AllLayers);
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb && Overlaps(a, b))
                    {
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                    }
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in now)
            {
                string message = s_touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                World.Send(pair.Key.gameObject, message, pair.Value);
                World.Send(pair.Value.gameObject, message, pair.Key);
            }
            foreach (KeyValuePair<Collider, Collider> pair in s_touching)
            {
                if (!now.Contains(pair) && pair.Key && pair.Value)
                {
                    World.Send(pair.Key.gameObject, "OnTriggerExit", pair.Value);
                    World.Send(pair.Value.gameObject, "OnTriggerExit", pair.Key);
                }
            }
            s_touching.Clear();
            s_touching.UnionWith(now);
        }
    }
}
