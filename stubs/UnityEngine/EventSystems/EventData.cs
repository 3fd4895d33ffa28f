// Stand-in for the Unity engine: UnityEngine.EventSystems.BaseEventData and PointerEventData (see README).
namespace UnityEngine.EventSystems
{
    public partial class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public InputButton button { get; set; }

        // No raycaster runs, so no camera pressed or entered anything.
        public Camera pressEventCamera
        {
            get { return null; }
        }
    }
}
