// Stand-in for the Unity engine: colliders as world-space boxes, overlap and ray queries, trigger
// enter messages, rigidbodies that move by their velocity and wheels that push, brake and steer
// their body. No more physics than the scripts rely on. Unity cannot run here, so this plain
// library takes its place.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        // Half sizes of the shape in its own space.
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalHalfSize => Vector3.zero;

        // The shape as a world-space axis-aligned box.
        internal void WorldBox(out Vector3 min, out Vector3 max) =>
            Physics.Box(transform.TransformPoint(LocalCenter), Vector3.Scale(transform.lossyScale, LocalHalfSize), transform.rotation, out min, out max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalHalfSize => size / 2;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalHalfSize => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        float spin;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalHalfSize => new Vector3(radius / 2, radius, radius);

        // The wheel's pose: at its centre, turned by the steering and by how far it has rolled.
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.TransformPoint(center);
            quat = transform.rotation * Quaternion.Euler(spin, steerAngle, 0);
        }

        /// <summary>
        /// Unlike Unity's WheelCollider, which models suspension and tyre friction against the
        /// ground, this stub turns motor torque straight into speed along the steered heading
        /// (torque / mass × dt, so 100 torque on a mass of 50 adds 2 per second) and brake torque
        /// into lost speed, ground or not.
        /// </summary>
        internal Vector3 Drive(Vector3 v, float mass, float dt)
        {
            Vector3 forward = transform.rotation * Quaternion.Euler(0, steerAngle, 0) * Vector3.forward;
            forward = new Vector3(forward.x, 0, forward.z).normalized;
            v += forward * (motorTorque / mass * dt);
            float speed = v.magnitude, brake = brakeTorque / mass * dt;
            v = speed <= brake ? Vector3.zero : v * (1 - brake / speed);
            spin = (spin + Vector3.Dot(v, forward) * dt / radius * Mathf.Rad2Deg) % 360f;
            return v;
        }
    }

    /// <summary>
    /// Bodies in this stub feel no gravity and collide with nothing, and Physics.Step only adds
    /// velocity times the step, unlike Unity, where useGravity defaults to true and solid colliders
    /// push bodies apart.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass = 1;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] Vector3 m_Velocity;
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }
        /// <summary>
        /// Sets the position at once in this stub, unlike Unity, which moves the body during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        static IEnumerable<Collider> Colliders(int layerMask) =>
            Engine.Live<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        /// <summary>
        /// Every collider is tested as its world-space axis-aligned box, so turned boxes, capsules
        /// and wheels give hits farther out than in Unity, which tests their true shapes.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Colliders(layerMask).Where(c =>
            {
                c.WorldBox(out var min, out var max);
                Vector3 nearest = Vector3.Min(Vector3.Max(position, min), max);
                return (nearest - position).sqrMagnitude <= radius * radius;
            }).ToArray();

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => OverlapBox(center, halfExtents, Quaternion.identity);
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        {
            Box(center, halfExtents, orientation, out var min, out var max);
            return Colliders(layerMask).Where(c => Overlaps(c, min, max)).ToArray();
        }

        // The axis-aligned box around a turned box.
        internal static void Box(Vector3 center, Vector3 half, Quaternion r, out Vector3 min, out Vector3 max)
        {
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            float hx = Math.Abs(half.x), hy = Math.Abs(half.y), hz = Math.Abs(half.z);
            var e = new Vector3(
                Math.Abs(ax.x) * hx + Math.Abs(ay.x) * hy + Math.Abs(az.x) * hz,
                Math.Abs(ax.y) * hx + Math.Abs(ay.y) * hy + Math.Abs(az.y) * hz,
                Math.Abs(ax.z) * hx + Math.Abs(ay.z) * hy + Math.Abs(az.z) * hz);
            min = center - e;
            max = center + e;
        }

        static bool Overlaps(Collider c, Vector3 min, Vector3 max)
        {
            c.WorldBox(out var cmin, out var cmax);
            return cmin.x <= max.x && cmax.x >= min.x && cmin.y <= max.y && cmax.y >= min.y && cmin.z <= max.z && cmax.z >= min.z;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // The nearest hit; a ray that starts inside a box does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            bool found = false;
            foreach (var c in Colliders(layerMask))
            {
                c.WorldBox(out var min, out var max);
                float enter = 0, exit = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) miss = true;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) { enter = t1; axis = i; }
                    exit = Math.Min(exit, t2);
                    if (enter > exit) miss = true;
                }
                if (miss || axis < 0 || enter > maxDistance || (found && enter >= hitInfo.distance)) continue;
                var normal = Vector3.zero;
                normal[axis] = d[axis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + d * enter, normal = normal, distance = enter, collider = c };
                found = true;
            }
            return found;
        }

        // One fixed step: bodies move by their velocity, pushed by their wheels; then trigger messages.
        internal static void Step(float dt)
        {
            var allWheels = Engine.Live<WheelCollider>().Where(w => w.enabled).ToList();
            foreach (var rb in Engine.Live<Rigidbody>().ToList())
            {
                if (rb.isKinematic) continue;
                var wheels = allWheels.Where(w => w.attachedRigidbody == rb).ToList();
                if (wheels.Count > 0)
                {
                    Vector3 v = rb.velocity;
                    foreach (var w in wheels) v = w.Drive(v, rb.mass, dt);
                    float forwardSpeed = Vector3.Dot(v, rb.transform.forward);
                    float yaw = wheels.Sum(w => w.steerAngle) / wheels.Count * forwardSpeed * dt / 2;
                    Quaternion turn = Quaternion.Euler(0, yaw, 0);
                    rb.transform.rotation = turn * rb.transform.rotation;
                    rb.velocity = turn * v;
                }
                rb.transform.position += rb.velocity * dt;
            }

            var all = Colliders(AllLayers).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    a.WorldBox(out var min, out var max);
                    if (!Overlaps(b, min, max)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only OnTriggerEnter is sent in this stub; Unity also sends OnTriggerStay
                    // each step and OnTriggerExit when the pair separates.
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
