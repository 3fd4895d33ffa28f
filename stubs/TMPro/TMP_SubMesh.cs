// Stand-in for TextMesh Pro: the rest of TMP_SubMesh; nothing renders (see README).
using UnityEngine;

namespace TMPro
{
    public partial class TMP_SubMesh
    {
        protected TouchScreenKeyboard.Status UpdateMaterial(ushort value)
        {
            return default;
        }
    }
}
