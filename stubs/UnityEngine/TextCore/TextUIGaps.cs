// Stand-in for the Unity engine: the ushort/Status members of MaskableGraphic and UIBehaviour that the text pieces call (see README).
namespace UnityEngine.UI
{
    public partial class MaskableGraphic
    {
        public virtual TouchScreenKeyboard.Status RecalculateClipping(ushort value)
        {
            return default;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour
    {
        protected virtual TouchScreenKeyboard.Status OnEnable(ushort value)
        {
            return default;
        }
    }
}
