// Stand-in for TextMesh Pro: the TexturePacker JSON array types of SpriteAssetUtilities (see README).
namespace TMPro.SpriteAssetUtilities
{
    public partial class TexturePacker_JsonArray
    {
        [System.Serializable]
        public partial struct Frame
        {
        }

        [System.Serializable]
        public partial struct Meta
        {
        }
    }
}
