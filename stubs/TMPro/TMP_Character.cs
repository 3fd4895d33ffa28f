// Stand-in for TextMesh Pro: TMP_Character (see README).
namespace TMPro
{
    [System.Serializable]
    public partial class TMP_Character
    {
    }
}
