// Stand-in for the engine's physics, by bounds: colliders have axis-aligned bounds; Raycast, Linecast and
// OverlapSphere test them; trigger enter/exit messages come from bounds that start or stop overlapping; a tap
// (mouse button 0 down) sends OnMouseDown to the collider under it. No collision response and no gravity.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    /// <summary>
    /// Colliders and rigidbodies add themselves to static lists when built or cloned, and queries
    /// filter those lists by destroyed, enabled, active, layer and trigger option. Simulate first
    /// moves non-kinematic bodies by velocity times fixedDeltaTime, then compares each pair's boxes
    /// against the previous step.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public Collider() { all.Add(this); }
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>The world-space box of the shape, axis-aligned.</summary>
        public Bounds bounds => WorldBox(LocalBox());
        internal virtual Bounds LocalBox() => new Bounds(Vector3.zero, Vector3.one);
        internal Bounds WorldBox(Bounds local)
        {
            var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
            var e = local.extents;
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }
        internal bool Live => !destroyed && enabled && go != null && go.activeInHierarchy;
        internal override Object CloneAsset() { var c = base.CloneAsset(); all.Add((Collider)c); return c; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox() => new Bounds(center, size);
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBox() => new Bounds(center, Vector3.one * radius * 2);
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Bounds LocalBox()
        {
            var s = Vector3.one * radius * 2;
            s[direction] = Math.Max(height, radius * 2);
            return new Bounds(center, s);
        }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override Bounds LocalBox() => sharedMesh != null ? sharedMesh.bounds : new Bounds();
    }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();
        public Rigidbody() { all.Add(this); }
        internal override Object CloneAsset() { var r = base.CloneAsset(); all.Add((Rigidbody)r); return r; }
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// The transform moves at once; Unity's MovePosition takes effect during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        /// <summary>
        /// Velocity changes at the call, whereas Unity applies added forces during the next physics
        /// step, so velocity read straight after differs.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct LayerMask
    {
        // The engine's built-in layers, and the three that the island scripts test by number (CProjectile, CDraggableBuildMarker).
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            null, null, null, "Building", "Attackable", null, null, null, null, null, null, "Obstacle" };
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        /// <summary>The project's layer settings did not come with the scripts: a layer name first asked for gets the next free number from 8.</summary>
        public static int NameToLayer(string layerName)
        {
            // Unity gives -1 for a name that is not a layer. Here such a name takes a free slot
            // from 8 on, giving -1 only when all 32 are named.
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            int free = names.IndexOf(null, 8);
            if (free >= 0) { names[free] = layerName; return free; }
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
        /// <summary>
        /// Unlike Unity, where an unknown name adds no bit, each new name here claims a layer and
        /// sets its bit.
        /// </summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public struct Plane
    {
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
        public bool Raycast(Ray ray, out float enter)
        {
            float a = Vector3.Dot(ray.direction, normal), num = -Vector3.Dot(ray.origin, normal) - distance;
            if (Mathf.Approximately(a, 0f)) { enter = 0f; return false; }
            enter = num / a;
            return enter > 0f;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = -1;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Live(int mask, QueryTriggerInteraction q)
        {
            all.RemoveAll(c => c.destroyed);
            foreach (var c in all.ToArray())
                if (c.Live && (mask & (1 << c.go.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore)) yield return c;
        }
        static List<Collider> all => Collider.all;

        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction), out _, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray) => Raycast(ray, out _, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            hitInfo = default;
            float best = maxDistance;
            bool any = false;
            foreach (var c in Live(layerMask, q))
            {
                var b = c.bounds;
                if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > best) continue;
                best = d; any = true;
                var p = ray.GetPoint(d);
                hitInfo = new RaycastHit { collider = c, point = p, distance = d, normal = Normal(b, p) };
            }
            return any;
        }
        /// <summary>
        /// Picks the box face nearest the hit point, so every normal lies along an axis, even for a
        /// sphere or capsule, unlike Unity's normal of the real surface.
        /// </summary>
        static Vector3 Normal(Bounds b, Vector3 p)
        {
            var local = p - b.center;
            Vector3 n = Vector3.zero; float best = -1;
            for (int i = 0; i < 3; i++)
            {
                float e = b.extents[i] == 0 ? 0 : Math.Abs(local[i]) / b.extents[i];
                if (e > best) { best = e; n = Vector3.zero; n[i] = Math.Sign(local[i]); }
            }
            return n;
        }

        public static bool Linecast(Vector3 start, Vector3 end) => Linecast(start, end, out _, DefaultRaycastLayers);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out _, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Linecast(start, end, out hitInfo, DefaultRaycastLayers);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
            Linecast(start, end, out hitInfo, layerMask, QueryTriggerInteraction.UseGlobal);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask, QueryTriggerInteraction q) =>
            Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask, q);

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, AllLayers);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q)
        {
            var list = new List<Collider>();
            foreach (var c in Live(layerMask, q)) if (c.bounds.SqrDistance(position) <= radius * radius) list.Add(c);
            return list.ToArray();
        }

        /// <summary>One fixed step: bodies move by their velocity, then triggers.</summary>
        internal static void Simulate()
        {
            Rigidbody.all.RemoveAll(r => r.destroyed);
            foreach (var r in Rigidbody.all.ToArray())
                if (!r.isKinematic && r.go.activeInHierarchy && r.velocity != Vector3.zero) r.transform.position += r.velocity * Time.fixedDeltaTime;
            Triggers();
        }

        static void Triggers()
        {
            var live = new List<Collider>(Live(AllLayers, QueryTriggerInteraction.Collide));
            var box = live.ConvertAll(c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var a = live[i]; var b = live[j];
                    // No Rigidbody is needed on either collider here, whereas Unity sends trigger
                    // messages only when one of the pair has one.
                    if ((a.isTrigger || b.isTrigger) && a.go != b.go && box[i].Intersects(box[j]))
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            // Only enter and exit are sent; Unity also sends OnTriggerStay each step while a pair
            // overlaps.
            foreach (var p in now) if (!touching.Contains(p)) Tell(p, "OnTriggerEnter");
            foreach (var p in touching) if (!now.Contains(p)) Tell(p, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }
        static void Tell((Collider a, Collider b) p, string message)
        {
            if (!p.a.destroyed && !p.b.destroyed) p.a.go.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
            if (!p.a.destroyed && !p.b.destroyed) p.b.go.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
        }

        internal static void MouseDown()
        {
            if (!Input.GetMouseButtonDown(0)) return;
            var cam = Camera.main;
            if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit))
                hit.collider.go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        }
        internal static void Reset() { touching.Clear(); Collider.all.Clear(); Rigidbody.all.Clear(); }
    }
}
