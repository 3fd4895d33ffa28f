// Stand-in for the Unity engine: lights, reflection probes, projectors, render and quality settings, global illumination and screen capture (see README).
namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum ShadowQuality { Disable = 0, All = 2 }

    public partial class Light : Behaviour
    {
        public LightType type = LightType.Directional;
        public Color color = Color.white;
        public float intensity = 1f;
        public LightShadows shadows = LightShadows.Soft;
    }

    public partial class ReflectionProbe : Behaviour
    {
        /// <summary>
        /// Always 0 here and nothing renders, while Unity starts a render and returns its ID.
        /// </summary>
        public int RenderProbe() => 0;
    }

    public partial class Projector : Behaviour
    {
    }

    public static partial class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.gray;
        public static float reflectionIntensity = 1f;
        public static Material skybox = new Material(new Shader());
    }

    public static partial class QualitySettings
    {
        public static float shadowDistance = 150f;
        public static ShadowQuality shadows = ShadowQuality.All;
        public static int vSyncCount = 1;
        public static float lodBias = 1f;
        public static int pixelLightCount = 4;

        /// <summary>
        /// Does nothing here, so shadows, shadowDistance and the other fields keep their values;
        /// Unity switches to the settings of that level.
        /// </summary>
        public static void SetQualityLevel(int index) { }
    }

    public static partial class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static partial class DynamicGI
    {
        public static void SetEmissive(Renderer renderer, Color color) { }
    }

    public static partial class ScreenCapture
    {
        public static void CaptureScreenshotIntoRenderTexture(RenderTexture renderTexture) { }
    }

    public static partial class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Vector2 scale, Vector2 offset) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
}
