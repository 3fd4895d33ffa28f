// Stand-in for the Unity engine: TouchScreenKeyboard and its Status (see README).
namespace UnityEngine
{
    public partial class TouchScreenKeyboard
    {
        public enum Status
        {
            Visible,
            Done,
            Canceled,
            LostFocus
        }
    }
}
