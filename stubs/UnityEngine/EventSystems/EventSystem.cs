// Stand-in for the Unity engine: UnityEngine.EventSystems.EventSystem and RaycastResult (see README).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        // As in the engine: the first enabled EventSystem, or the one set here.
        public static EventSystem current
        {
            get { return m_EventSystems.Count > 0 ? m_EventSystems[0] : null; }
            set
            {
                int index = m_EventSystems.IndexOf(value);
                if (index >= 0)
                {
                    m_EventSystems.RemoveAt(index);
                    m_EventSystems.Insert(0, value);
                }
            }
        }

        // Nothing is drawn, so no UI element is ever under the pointer.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }

        private void OnEnable()
        {
            m_EventSystems.Add(this);
        }

        private void OnDisable()
        {
            m_EventSystems.Remove(this);
        }
    }

    public partial struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
