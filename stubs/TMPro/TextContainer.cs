// Stand-in for TextMesh Pro: the rest of TextContainer (see README).
using UnityEngine;

namespace TMPro
{
    public partial class TextContainer
    {
        private TouchScreenKeyboard.Status OnContainerChanged(ushort value)
        {
            return default;
        }
    }
}
