// Stand-in for TextMesh Pro: TMP_TextProcessingStack<T> (see README).
namespace TMPro
{
    public partial struct TMP_TextProcessingStack<T>
    {
    }
}
