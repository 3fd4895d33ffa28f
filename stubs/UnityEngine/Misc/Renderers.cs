// Stand-in for the Unity engine: renderers and mesh filters (see README).
namespace UnityEngine
{
    // Nothing draws: a renderer keeps its materials and flags. Reading material/materials gives the renderer its own
    // copies of the shared materials, as the engine does.
    public partial class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
                instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set
            {
                shared = value == null ? new Material[0] : (Material[])value.Clone();
                instanced = false;
            }
        }

        public Material material
        {
            get
            {
                if (shared.Length == 0) shared = new Material[] { new Material(new Shader()) };
                return materials[0];
            }
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    var copies = new Material[shared.Length];
                    for (int i = 0; i < shared.Length; i++)
                    {
                        copies[i] = shared[i] != null ? new Material(shared[i]) : null;
                    }
                    shared = copies;
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set => sharedMaterials = value;
        }

        /// <summary>
        /// A zero-size box at the object's position, while Unity's bounds enclose the drawn mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class SkinnedMeshRenderer : Renderer
    {
        public void SetBlendShapeWeight(int index, float value) { }
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public partial class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            // The shared mesh itself, while Unity gives the filter its own copy on first read, so
            // edits here reach every user of the mesh.
            get => sharedMesh;
            set => sharedMesh = value;
        }
    }
}
