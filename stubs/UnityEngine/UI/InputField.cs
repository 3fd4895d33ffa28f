// Stand-in for the Unity engine: UnityEngine.UI.InputField (see README).
namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        [SerializeField] protected string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
