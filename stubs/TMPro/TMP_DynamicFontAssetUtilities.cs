// Stand-in for TextMesh Pro: TMP_DynamicFontAssetUtilities and its FontReference (see README).
namespace TMPro
{
    public partial class TMP_DynamicFontAssetUtilities
    {
        public partial struct FontReference
        {
        }
    }
}
