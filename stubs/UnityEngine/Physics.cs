// Stand-in for Unity's physics, kept plain: colliders and rigidbodies hold their settings, Rigidbody
// keeps velocity and the forces added change it, Linecast tests BoxCollider boxes. Positions are not
// integrated and contacts are not found: the host sends trigger and collision messages.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;

        /// <summary>
        /// Unlike Unity, which applies added force in the next physics step and not at all to a
        /// kinematic body, this changes velocity at once, whatever isKinematic is.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * Time.fixedDeltaTime / mass; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
        /// <summary>
        /// Position is ignored, so no torque results, unlike Unity.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
    }

    public class Collision
    {
        /// <summary>Host side: the collision with the other object, as the host sends it.</summary>
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collider collider => gameObject.GetComponent<Collider>();
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out _, layerMask);

        /// <summary>The nearest hit of the segment on the world box of an enabled, solid BoxCollider on the mask's layers.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>())
            {
                if (!box.enabled || box.isTrigger || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 c = box.transform.TransformPoint(box.center), s = box.transform.lossyScale;
                // Boxes are tested along the world axes, so a rotated BoxCollider counts as
                // unrotated; Unity uses the oriented box.
                var half = new Vector3(Mathf.Abs(s.x * box.size.x), Mathf.Abs(s.y * box.size.y), Mathf.Abs(s.z * box.size.z)) / 2;
                if (SegmentHitsBox(start, end, c - half, c + half, out float t) && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = Vector3.LerpUnclamped(start, end, t), distance = (end - start).magnitude * t, collider = box };
                }
            }
            return best <= 1;
        }

        static bool SegmentHitsBox(Vector3 a, Vector3 b, Vector3 min, Vector3 max, out float hit)
        {
            float t0 = 0, t1 = 1;
            hit = 0;
            float[] from = { a.x, a.y, a.z }, d = { b.x - a.x, b.y - a.y, b.z - a.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (from[i] < lo[i] || from[i] > hi[i]) return false;
                    continue;
                }
                float ta = (lo[i] - from[i]) / d[i], tb = (hi[i] - from[i]) / d[i];
                if (ta > tb) { var x = ta; ta = tb; tb = x; }
                t0 = Mathf.Max(t0, ta);
                t1 = Mathf.Min(t1, tb);
                if (t0 > t1) return false;
            }
            // A segment starting inside a box hits at t = 0; Unity's casts miss colliders that
            // contain their start.
            hit = t0;
            return true;
        }
    }
}
