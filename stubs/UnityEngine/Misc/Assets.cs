// Stand-in for the Unity engine: material, shader, texture, sprite and mesh assets (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader : Object
    {
    }

    // Nothing draws: a material only keeps the values set on it, so that reading one back gives what was set.
    public partial class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Shader shader;
        public int renderQueue = 2000;

        Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
            tags = new Dictionary<string, string>(source.tags);
            keywords = new HashSet<string>(source.keywords);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        // No shader lists the properties: the stand-in material takes every property.
        public bool HasProperty(string name) => true;

        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color value) => colors[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetInt(string name, int value) => floats[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => textureOffsets[name] = value;
        public void SetOverrideTag(string tag, string val) => tags[tag] = val;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    // Nothing is drawn or decoded: pixels are not kept.
    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The format and the mip-chain flag are ignored. Only the size is kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
            : this(width, height, textureFormat, mipChain)
        {
        }

        public void Apply() { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void SetPixels(Color[] colors) { }
        /// <summary>
        /// Gives blockWidth * blockHeight colours that are all left at default values, whatever was
        /// set. For example, 4 by 2 gives 8 entries.
        /// </summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => new Color[blockWidth * blockHeight];
        public void LoadRawTextureData(byte[] data) { }
        /// <summary>
        /// Always gives an empty array, never encoded PNG data as Unity does.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];
        // No image decoder: the data is not read.
        public bool LoadImage(byte[] data) => false;
    }

    public partial class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Always builds a new texture, and ReleaseTemporary does nothing. Unity reuses pooled
        /// temporaries.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Rect textureRect;
        const float PixelsPerUnit = 100f;

        /// <summary>
        /// The stub uses a fixed 100 pixels per unit. For example, a 200 by 50 rect gives a size of
        /// 2 by 0.5, centred on the origin.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / PixelsPerUnit, rect.height / PixelsPerUnit, 0f));

        /// <summary>
        /// The pivot is ignored, so the bounds always stay centred on the origin. In Unity they
        /// shift with the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, textureRect = rect };
        }
    }

    public partial class Mesh : Object
    {
        /// <summary>
        /// Does nothing, so the mesh is left unchanged.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices, bool hasLightmapData) { }
    }

    public partial struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }
}
