// Stand-in for TextMesh Pro: the rest of TMP_UpdateManager; there is nothing to rebuild (see README).
using UnityEngine;

namespace TMPro
{
    public partial class TMP_UpdateManager
    {
        private TouchScreenKeyboard.Status DoRebuilds(ushort rebuildIterationNo)
        {
            return default;
        }
    }
}
