// Stand-in for TextMesh Pro: the rest of TMP_StyleSheet; no style is loaded (see README).
using UnityEngine;

namespace TMPro
{
    public partial class TMP_StyleSheet
    {
        private TouchScreenKeyboard.Status LoadStyleDictionaryInternal(ushort value)
        {
            return default;
        }
    }
}
