// Stand-in for the Unity engine: UnityEngine.UI.Text (see README).
namespace UnityEngine.UI
{
    public partial class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            // No mesh or layout is marked dirty here, unlike the engine's Text.
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }
}
