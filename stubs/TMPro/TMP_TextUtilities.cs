// Stand-in for TextMesh Pro: TMP_TextUtilities; nothing is laid out, so no link is ever under a point (see README).
using UnityEngine;

namespace TMPro
{
    public static partial class TMP_TextUtilities
    {
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            return -1;
        }
    }
}
