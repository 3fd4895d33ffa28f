// Stand-in for TextMesh Pro: TMP_LinkInfo, one <link> of a text (see README).
namespace TMPro
{
    public partial struct TMP_LinkInfo
    {
        public string linkId;
        public string linkText;

        public string GetLinkID()
        {
            return linkId;
        }

        public string GetLinkText()
        {
            return linkText;
        }
    }
}
