// Stand-in for the Unity engine: physics components (see README). No forces or solver: values are kept as set;
// a collider's world bounds serve the rays, overlaps and trigger messages of Physics.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionY = 4,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    public partial class PhysicMaterial : Object
    {
    }

    public partial class Collider : Component
    {
        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        public Collider() => Physics.s_Colliders.Add(this);

        // The collider's own box in its object's space; world bounds are its axis-aligned hull.
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        public Bounds bounds => Hull(transform.localToWorldMatrix, LocalBox);

        // The axis-aligned hull of a box carried by a transform.
        internal static Bounds Hull(Matrix4x4 m, Bounds b)
        {
            Vector3 c = b.center, e = b.extents;
            var center = new Vector3(m.m00 * c.x + m.m01 * c.y + m.m02 * c.z + m.m03, m.m10 * c.x + m.m11 * c.y + m.m12 * c.z + m.m13, m.m20 * c.x + m.m21 * c.y + m.m22 * c.z + m.m23);
            var extents = new Vector3(Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
                Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z, Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
            return new Bounds(center, extents * 2f);
        }

        // Where a ray from outside first meets the collider (0 when it starts inside, -1 when it misses within maxDistance).
        internal virtual float RayEnter(Vector3 origin, Vector3 dir, float maxDistance) => Enter(bounds, origin, dir, maxDistance);

        // Where a ray enters a box (0 when it starts inside), or -1 when it misses it within maxDistance.
        internal static float Enter(Bounds b, Vector3 origin, Vector3 dir, float maxDistance)
        {
            float near = 0f, far = maxDistance;
            Vector3 min = b.min, max = b.max;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
                float d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return -1f;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                near = Mathf.Max(near, t1);
                far = Mathf.Min(far, t2);
                if (near > far) return -1f;
            }
            return near;
        }

        // Where a ray meets a sphere, or -1.
        internal static float EnterSphere(Vector3 center, float radius, Vector3 origin, Vector3 dir, float maxDistance)
        {
            Vector3 m = origin - center;
            float b = Vector3.Dot(m, dir), c = m.sqrMagnitude - radius * radius;
            if (c <= 0f) return 0f;
            float disc = b * b - c;
            if (b > 0f || disc < 0f) return -1f;
            float t = -b - Mathf.Sqrt(disc);
            return t <= maxDistance ? t : -1f;
        }

        public Rigidbody attachedRigidbody => m_GameObject.GetComponentInParent<Rigidbody>(true);

        public PhysicMaterial material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Rays test the axis-aligned world hull of this box, so a rotated box can be hit where
        /// Unity's oriented box would be missed.
        /// </summary>
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Bounds LocalBox => new Bounds(center, Vector3.one * (radius * 2f));

        internal override float RayEnter(Vector3 origin, Vector3 dir, float maxDistance)
        {
            Vector3 s = transform.lossyScale;
            return EnterSphere(transform.TransformPoint(center), radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))), origin, dir, maxDistance);
        }
    }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Bounds LocalBox
        {
            get
            {
                float d = radius * 2f, h = Mathf.Max(height, d);
                return new Bounds(center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
            }
        }

        // A capsule is the swept sphere of its axis segment: the nearest of the cylinder's side and the two end spheres.
        internal override float RayEnter(Vector3 origin, Vector3 dir, float maxDistance)
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float along = Mathf.Abs(direction == 0 ? s.x : direction == 2 ? s.z : s.y);
            float r = radius * Mathf.Max(Mathf.Abs(direction == 0 ? s.y : s.x), Mathf.Abs(direction == 2 ? s.y : s.z));
            float half = Mathf.Max(0f, height * 0.5f * along - r);
            Vector3 c = transform.TransformPoint(center), a = transform.rotation * axis;
            Vector3 p = c - a * half, q = c + a * half;
            float best = -1f;
            foreach (Vector3 end in new[] { p, q })
            {
                float t = EnterSphere(end, r, origin, dir, maxDistance);
                if (t >= 0f && (best < 0f || t < best)) best = t;
            }
            // The side: points whose distance from the axis line is r, between the ends.
            Vector3 m = origin - p, n = q - p;
            float nn = Vector3.Dot(n, n);
            Vector3 dPerp = dir - n * (Vector3.Dot(dir, n) / Mathf.Max(nn, 1e-8f)), mPerp = m - n * (Vector3.Dot(m, n) / Mathf.Max(nn, 1e-8f));
            float qa = Vector3.Dot(dPerp, dPerp), md = Vector3.Dot(mPerp, dPerp), qc = Vector3.Dot(mPerp, mPerp) - r * r;
            if (nn > 1e-8f && qa > 1e-8f)
            {
                float disc = md * md - qa * qc;
                if (disc >= 0f)
                {
                    float t = (-md - Mathf.Sqrt(disc)) / qa;
                    float k = Vector3.Dot(m + dir * t, n) / nn;
                    if (t >= 0f && t <= maxDistance && k >= 0f && k <= 1f && (best < 0f || t < best)) best = t;
                }
            }
            return best;
        }
    }

    public partial class MeshCollider : Collider
    {
        /// <summary>
        /// Keeps the default unit box around its object whatever its mesh, while Unity fits the
        /// mesh.
        /// </summary>
        public bool convex;
    }

    public partial class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
        public Vector3 linearVelocity;
        public float linearDamping;

        public Rigidbody() => Physics.s_Bodies.Add(this);

        public Vector3 velocity
        {
            get => linearVelocity;
            set => linearVelocity = value;
        }

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public void AddForce(Vector3 force) { }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { }
        /// <summary>
        /// Moves the transform at once, while Unity applies the move in the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public partial class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }
}
