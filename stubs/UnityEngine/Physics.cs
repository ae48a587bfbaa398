// Stand-in for Unity's physics (no physics engine here): rigid bodies moved by velocity, colliders as world-space
// axis-aligned boxes, push-out, trigger/collision messages and raycasts; written from the callers and GAPS.md.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;

        // Force and Acceleration wait here for the next fixed step (as accelerations).
        internal Vector3 pendingAcceleration;
        internal Vector3 pendingAngular;

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            Add(ref velocity, ref pendingAcceleration, force, mode);
        }

        public void AddRelativeForce(float x, float y, float z, ForceMode mode)
        {
            Add(ref velocity, ref pendingAcceleration, transform.TransformDirection(new Vector3(x, y, z)), mode);
        }

        // No inertia tensor: torque is divided by mass, as force is.
        public void AddRelativeTorque(float x, float y, float z, ForceMode mode)
        {
            Add(ref angularVelocity, ref pendingAngular, transform.TransformDirection(new Vector3(x, y, z)), mode);
        }

        void Add(ref Vector3 now, ref Vector3 pending, Vector3 v, ForceMode mode)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse)
            {
                v = v / mass;
            }
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
            {
                pending = pending + v;
            }
            else
            {
                now = now + v;
            }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalSize { get; }

        internal void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c = LocalCenter, z = LocalSize;
            // The box never rotates, and its center offset is not turned by the transform's
            // rotation. A rotated BoxCollider in Unity rotates its box and offset with the
            // transform.
            Vector3 mid = new Vector3(c.x * s.x, c.y * s.y, c.z * s.z) + transform.position;
            Vector3 half = new Vector3(System.Math.Abs(z.x * s.x), System.Math.Abs(z.y * s.y), System.Math.Abs(z.z * s.z)) * 0.5f;
            min = mid - half;
            max = mid + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// The capsule becomes an axis-aligned box 2·radius wide and height tall, always upright.
        /// Unity uses a rounded capsule along its chosen direction that turns with the object.
        /// </summary>
        internal override Vector3 LocalSize => new Vector3(radius * 2f, height, radius * 2f);
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> names = new Dictionary<string, int>();

        public static int NameToLayer(string name)
        {
            switch (name)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
            }
            int layer;
            return name != null && names.TryGetValue(name, out layer) ? layer : -1;
        }

        // Host side: the project's own layer names (Unity keeps them in the project settings).
        public static void Add(string name, int layer)
        {
            names[name] = layer;
        }

        internal static void ResetStatics()
        {
            names.Clear();
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Gravity is fixed on y and cannot be changed. Unity reads the settable Physics.gravity.
        /// </summary>
        const float Gravity = -9.81f, Contact = 0.01f;

        // Pairs in contact after the last step, and whether each was a trigger contact.
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>(new PairComparer());

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = ~(1 << 2))
        {
            hit = new RaycastHit();
            float len = direction.magnitude;
            if (len == 0f)
            {
                return false;
            }
            Vector3 d = direction / len;
            float best = maxDistance;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 min, max;
                c.Box(out min, out max);
                float near = 0f, far = float.PositiveInfinity;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = Axis(origin, i), v = Axis(d, i), lo = Axis(min, i), hi = Axis(max, i);
                    inside &= o >= lo && o <= hi;
                    if (v == 0f)
                    {
                        if (o < lo || o > hi)
                        {
                            near = float.PositiveInfinity;
                        }
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (!inside && near <= far && near <= best)
                {
                    best = near;
                    hit = new RaycastHit { collider = c, point = origin + d * near, distance = near };
                }
            }
            return hit.collider != null;
        }

        internal static void Simulate(float dt)
        {
            var bodies = new List<Rigidbody>();
            foreach (Rigidbody b in Engine.All<Rigidbody>())
            {
                if (!b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 acc = b.pendingAcceleration, ang = b.pendingAngular;
                b.pendingAcceleration = Vector3.zero;
                b.pendingAngular = Vector3.zero;
                if (b.isKinematic)
                {
                    continue;
                }
                if (b.useGravity)
                {
                    acc.y += Gravity;
                }
                b.velocity = b.velocity + acc * dt;
                b.angularVelocity = b.angularVelocity + ang * dt;
                b.transform.position = b.transform.position + b.velocity * dt;
                float w = b.angularVelocity.magnitude;
                if (w > 0f)
                {
                    // World-space turn of w*dt radians about the angular velocity's axis.
                    Vector3 axis = b.angularVelocity / w * (float)System.Math.Sin(w * dt / 2f);
                    var turn = new Quaternion(axis.x, axis.y, axis.z, (float)System.Math.Cos(w * dt / 2f));
                    b.transform.rotation = turn * b.transform.rotation;
                }
                bodies.Add(b);
            }

            var colliders = new List<Collider>(Live());
            var owners = new List<Rigidbody>();
            foreach (Collider c in colliders)
            {
                owners.Add(c.attachedRigidbody);
            }
            foreach (Rigidbody b in bodies)
            {
                // Overlaps are only pushed apart along one axis. Unlike Unity's solver, there is
                // no bounce, no friction and no mass sharing between the bodies.
                PushOut(b, colliders, owners);
            }

            var now = new Dictionary<(Collider, Collider), bool>(touching.Comparer);
            var boxes = new List<(Vector3 min, Vector3 max)>();
            foreach (Collider c in colliders)
            {
                Vector3 min, max;
                c.Box(out min, out max);
                boxes.Add((min, max));
            }
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if ((owners[i] == null && owners[j] == null) || ReferenceEquals(owners[i], owners[j]))
                    {
                        continue;
                    }
                    if (Overlap(boxes[i].min, boxes[i].max, boxes[j].min, boxes[j].max) > -Contact)
                    {
                        now[(colliders[i], colliders[j])] = colliders[i].isTrigger || colliders[j].isTrigger;
                    }
                }
            }

            // Exits first, so a handler that keeps "the current one" sees the new Enter last.
            // As in Unity, a trigger contact ended by disabling, deactivating or destroying a collider sends no exit.
            foreach (var pair in touching)
            {
                bool trigger;
                bool gone = pair.Value && !(Alive(pair.Key.Item1) && Alive(pair.Key.Item2));
                if ((!now.TryGetValue(pair.Key, out trigger) || trigger != pair.Value) && !gone)
                {
                    Message(pair.Key, pair.Value, pair.Value ? "OnTriggerExit" : "OnCollisionExit");
                }
            }
            foreach (var pair in now)
            {
                bool trigger;
                bool was = touching.TryGetValue(pair.Key, out trigger) && trigger == pair.Value;
                if (pair.Value)
                {
                    Message(pair.Key, true, was ? "OnTriggerStay" : "OnTriggerEnter");
                }
                else if (!was)
                {
                    Message(pair.Key, false, "OnCollisionEnter");
                }
            }
            touching = now;
        }

        internal static void ResetStatics()
        {
            touching.Clear();
        }

        static bool Alive(Collider c)
        {
            return c && c.enabled && c.gameObject.activeInHierarchy;
        }

        static IEnumerable<Collider> Live()
        {
            foreach (Collider c in Engine.All<Collider>())
            {
                if (c.enabled && c.gameObject.activeInHierarchy)
                {
                    yield return c;
                }
            }
        }

        // Pushes b's solid colliders out of every other solid collider along the shallowest axis.
        static void PushOut(Rigidbody b, List<Collider> colliders, List<Rigidbody> owners)
        {
            for (int i = 0; i < colliders.Count; i++)
            {
                if (colliders[i].isTrigger || !ReferenceEquals(owners[i], b))
                {
                    continue;
                }
                for (int j = 0; j < colliders.Count; j++)
                {
                    if (colliders[j].isTrigger || ReferenceEquals(owners[j], b))
                    {
                        continue;
                    }
                    Vector3 aMin, aMax, oMin, oMax;
                    colliders[i].Box(out aMin, out aMax);
                    colliders[j].Box(out oMin, out oMax);
                    if (Overlap(aMin, aMax, oMin, oMax) <= 0f)
                    {
                        continue;
                    }
                    int axis = 0;
                    float push = float.PositiveInfinity;
                    for (int k = 0; k < 3; k++)
                    {
                        float up = Axis(oMax, k) - Axis(aMin, k), down = Axis(aMax, k) - Axis(oMin, k);
                        float p = up < down ? up : -down;
                        if (System.Math.Abs(p) < System.Math.Abs(push))
                        {
                            push = p;
                            axis = k;
                        }
                    }
                    Vector3 pos = b.transform.position;
                    b.transform.position = With(pos, axis, Axis(pos, axis) + push);
                    if (Axis(b.velocity, axis) * push < 0f)
                    {
                        b.velocity = With(b.velocity, axis, 0f);
                    }
                }
            }
        }

        // The smallest overlap over the three axes (negative: the gap between the boxes).
        static float Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            float o = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                o = System.Math.Min(o, System.Math.Min(Axis(aMax, k), Axis(bMax, k)) - System.Math.Max(Axis(aMin, k), Axis(bMin, k)));
            }
            return o;
        }

        static float Axis(Vector3 v, int k)
        {
            return k == 0 ? v.x : k == 1 ? v.y : v.z;
        }

        static Vector3 With(Vector3 v, int k, float f)
        {
            if (k == 0)
            {
                v.x = f;
            }
            else if (k == 1)
            {
                v.y = f;
            }
            else
            {
                v.z = f;
            }
            return v;
        }

        // Each side hears of the other, if its object is still there and active.
        static void Message((Collider, Collider) pair, bool trigger, string message)
        {
            Tell(pair.Item1, pair.Item2, trigger, message);
            Tell(pair.Item2, pair.Item1, trigger, message);
        }

        static void Tell(Collider self, Collider other, bool trigger, string message)
        {
            GameObject go = self.gameObject;
            if (go && go.activeInHierarchy)
            {
                // The message goes only to the collider's own object. Unity also sends collision
                // and trigger messages to the object holding the attached Rigidbody.
                Engine.Send(go, message, trigger ? (object)other : new Collision(other));
            }
        }

        // Pairs match in either order and by reference (a destroyed collider must not equal another).
        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) a, (Collider, Collider) b)
            {
                return (ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2))
                    || (ReferenceEquals(a.Item1, b.Item2) && ReferenceEquals(a.Item2, b.Item1));
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
            }
        }
    }
}
