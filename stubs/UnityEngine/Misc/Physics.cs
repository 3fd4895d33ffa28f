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

        public Bounds bounds
        {
            get
            {
                Bounds b = LocalBox;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 c = b.center, e = b.extents;
                var center = new Vector3(m.m00 * c.x + m.m01 * c.y + m.m02 * c.z + m.m03, m.m10 * c.x + m.m11 * c.y + m.m12 * c.z + m.m13, m.m20 * c.x + m.m21 * c.y + m.m22 * c.z + m.m23);
                var extents = new Vector3(Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
                    Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z, Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
                return new Bounds(center, extents * 2f);
            }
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

        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Bounds LocalBox => new Bounds(center, Vector3.one * (radius * 2f));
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
    }

    public partial class MeshCollider : Collider
    {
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
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public partial class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }
}
