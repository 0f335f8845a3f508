// Stand-in for Unity's physics, plainly: axis-aligned bounds, trigger contacts, the ground plane
// y = 0, a Rigidbody that keeps its values and integrates no gravity, and layers by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool isEnabled = true;
        public bool enabled { get => isEnabled; set => isEnabled = value; }
        public bool isTrigger { get; set; }
        internal virtual Vector3 HalfSize => Vector3.zero;
        internal virtual Vector3 LocalCenter => Vector3.zero;

        internal (Vector3 min, Vector3 max) Bounds()
        {
            var rot = transform.rotation;
            var c = transform.position + rot * LocalCenter;
            Vector3 h = HalfSize, ax = rot * new Vector3(h.x, 0, 0), ay = rot * new Vector3(0, h.y, 0), az = rot * new Vector3(0, 0, h.z);
            var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return (c - e, c + e);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 HalfSize => size / 2f;
        internal override Vector3 LocalCenter => center;
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        internal float height { get; set; } = 2f;
        internal float radius { get; set; } = 0.5f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        /// <summary>
        /// The collider is treated as a box of radius by half the height by radius, where Unity's
        /// CharacterController is a capsule.
        /// </summary>
        internal override Vector3 HalfSize => new Vector3(radius, height / 2f, radius);
        internal override Vector3 LocalCenter => center;

        /// <summary>Moves the transform and stops it at the ground, y = 0.</summary>
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            var before = transform.position;
            // No other collider blocks or deflects the motion here, where Unity's Move stops or
            // slides along any collider in the way.
            var p = before + motion;
            if (p.y < 0) p.y = 0;
            transform.position = p;
            isGrounded = p.y <= 1e-4f && motion.y <= 0;
            velocity = (p - before) / EngineHost.FrameTime;
        }
    }

    public enum ForceMode { Force, Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float maxAngularVelocity { get; set; } = 7f;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// Moves the transform at once, where Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 target) => transform.position = target;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            var t = transform.rotation * torque;
            // Force is handled the same as Acceleration, with no mass or inertia tensor, where
            // Unity divides a Force torque by the inertia.
            if (mode == ForceMode.Acceleration || mode == ForceMode.Force) t = t * EngineHost.FrameTime;
            var w = angularVelocity + t;
            angularVelocity = w.magnitude > maxAngularVelocity ? w.normalized * maxAngularVelocity : w;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0 && layerName != "") return i;
            // An unknown name adds a new layer here with no limit of 32, where Unity returns -1.
            names.Add(layerName);
            return names.Count - 1;
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>The project's layer collision matrix, which the host sets.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        /// <summary>Sends OnTriggerEnter for each contact that starts this frame.</summary>
        internal static void Step()
        {
            var colliders = EngineHost.ActiveComponents<Collider>().Where(c => c.enabled && !c.destroyed).ToArray();
            var bounds = colliders.Select(c => c.Bounds()).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.transform.root == b.transform.root) continue;
                    if (ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || !Overlap(bounds[i], bounds[j])) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            contacts = now;
        }

        static void Enter(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed) return;
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (b.awakened && !b.destroyed) EngineHost.Send(b, "OnTriggerEnter", other);
        }

        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
        {
            var r = new Vector3(radius, radius, radius);
            var box = (min: new Vector3(Math.Min(start.x, end.x), Math.Min(start.y, end.y), Math.Min(start.z, end.z)) - r,
                       max: new Vector3(Math.Max(start.x, end.x), Math.Max(start.y, end.y), Math.Max(start.z, end.z)) + r);
            if (box.min.y <= 0 && (layerMask & 1) != 0) return true;
            return EngineHost.ActiveComponents<Collider>().Any(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(box, c.Bounds()));
        }
    }
}
