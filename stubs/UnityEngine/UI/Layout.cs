// Stand-in for the Unity engine: UnityEngine.UI layout components, Mask, Outline and CanvasScaler; layout only draws (see README).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class LayoutGroup : UIBehaviour
    {
    }

    public partial class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }

    public partial class LayoutElement : UIBehaviour
    {
        [SerializeField] private float m_MinWidth = -1;
        [SerializeField] private float m_MinHeight = -1;
        [SerializeField] private float m_PreferredWidth = -1;
        [SerializeField] private float m_PreferredHeight = -1;

        public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
    }

    public partial class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2
        }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;

        public FitMode horizontalFit
        {
            get { return m_HorizontalFit; }
            set { m_HorizontalFit = value; }
        }
    }

    public partial class LayoutRebuilder
    {
        /// <summary>
        /// Empty here, so RectTransform sizes stay as set, while Unity lays out layoutRoot and its
        /// children at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }

    public static partial class LayoutUtility
    {
        // Nothing is laid out, so no size is preferred.
        public static float GetPreferredHeight(RectTransform rect)
        {
            return 0f;
        }
    }

    public partial class Mask : UIBehaviour
    {
    }

    public abstract partial class BaseMeshEffect : UIBehaviour
    {
    }

    public partial class Shadow : BaseMeshEffect
    {
    }

    public partial class Outline : Shadow
    {
    }

    public partial class CanvasScaler : UIBehaviour
    {
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] protected float m_MatchWidthOrHeight = 0;

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }
    }
}
