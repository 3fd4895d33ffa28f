// Stand-in for TextMesh Pro: TextMeshPro, the world-space text component (see README).
namespace TMPro
{
    public partial class TextMeshPro : TMP_Text
    {
    }
}
