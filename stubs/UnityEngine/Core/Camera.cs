// Stand-in for the Unity engine: Camera. Nothing is rendered; the screen/world conversions follow the camera's transform and a 60 degree perspective (see README).
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        VertexLit = 0,
        Forward = 1,
        DeferredLighting = 2,
        DeferredShading = 3
    }

    public partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public bool allowHDR { get; set; } = true;
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// The viewport rect is ignored here; in Unity pixel size is the rect's share of the screen
        /// or target.
        /// </summary>
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        // Every camera made, so that main looks through the cameras and not through every object.
        static readonly System.Collections.Generic.List<Camera> s_Cameras = new System.Collections.Generic.List<Camera>();

        public Camera() => s_Cameras.Add(this);

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c.m_Destroyed);
                foreach (Camera c in s_Cameras)
                    if (c.enabled && c.m_GameObject.IsInScene && c.m_GameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// Draws nothing here, unlike Unity, which renders the view at once.
        /// </summary>
        public void Render()
        {
        }

        // Half height of the view at the given distance.
        float HalfHeight(float distance) => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(p.z), w = h * aspect;
            if (h == 0f) return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, p.z);
            return new Vector3((p.x / w * 0.5f + 0.5f) * pixelWidth, (p.y / h * 0.5f + 0.5f) * pixelHeight, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z), w = h * aspect;
            var local = new Vector3((position.x / pixelWidth - 0.5f) * 2f * w, (position.y / pixelHeight - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>
        /// Here the ray starts at the camera's position; Unity's starts on the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
            => new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
    }
}
