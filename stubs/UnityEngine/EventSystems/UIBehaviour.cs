// Stand-in for the Unity engine: UnityEngine.EventSystems.UIBehaviour (see README).
namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
