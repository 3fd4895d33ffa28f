// Stand-in for TextMesh Pro: the rest of TMP_TextInfo (see README).
namespace TMPro
{
    public partial class TMP_TextInfo
    {
        public int characterCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }
}
