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

        // Screen-space UI is not drawn, so it is never under the pointer. A world-space element (an object with a
        // collider and a pointer handler of its own, as a grid cell's button) is, when the main camera's ray meets it first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            GameObject over = WorldElementAt(eventData.position);
            if (over != null) raycastResults.Add(new RaycastResult { gameObject = over });
        }

        static GameObject WorldElementAt(Vector2 screenPoint)
        {
            Camera cam = Camera.main;
            if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(screenPoint), out RaycastHit hit)) return null;
            GameObject go = hit.collider.gameObject;
            return go.GetComponent<IEventSystemHandler>() != null ? go : null;
        }

        private GameObject m_Pressed;

        // The input module's part: a left button pressed and released over the same world element clicks it.
        private void Update()
        {
            if (current != this || !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0)) return;
            GameObject over = WorldElementAt(Input.mousePosition);
            if (Input.GetMouseButtonDown(0)) m_Pressed = over;
            if (!Input.GetMouseButtonUp(0)) return;
            if (over != null && over == m_Pressed) ExecuteEvents.Execute(over, new PointerEventData(this) { position = Input.mousePosition }, ExecuteEvents.pointerClickHandler);
            m_Pressed = null;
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
