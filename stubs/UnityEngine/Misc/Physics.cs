// Stand-in for the Unity engine: physics components (see README). Nothing simulates: values are kept as set.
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
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center;
        public int direction = 1;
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
