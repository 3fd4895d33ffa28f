// Stand-in for the Unity engine: UnityEngine.UI.Selectable and ColorBlock (see README).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        // As in the engine: an enabled CanvasGroup above that is not interactable blocks the
        // control, up to the first group that ignores its parents.
        // Selecting only matters for keyboard navigation and focus, which nothing here draws.
        public virtual void Select()
        {
        }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            foreach (CanvasGroup group in GetComponentsInParent<CanvasGroup>())
            {
                if (group.enabled && !group.interactable) return false;
                if (group.ignoreParentGroups) break;
            }
            return true;
        }
    }

    [System.Serializable]
    public partial struct ColorBlock
    {
        [SerializeField] private Color m_NormalColor;

        public Color normalColor
        {
            get { return m_NormalColor; }
            set { m_NormalColor = value; }
        }

        public static ColorBlock defaultColorBlock
        {
            get { return new ColorBlock { m_NormalColor = Color.white }; }
        }
    }
}
